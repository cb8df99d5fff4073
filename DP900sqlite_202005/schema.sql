-- The tables DP900Library reads and writes. DataAccess.UpgradeDataBase adds the Tournament table,
-- Bracket RT and ET and Run SPEED2 on every start.
CREATE TABLE Racer (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    Bib TEXT,
    Name TEXT,
    Email TEXT,
    IsBracket INTEGER
);
CREATE TABLE Car (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    Racerid INTEGER,
    Num TEXT,
    Name TEXT,
    Dialin NUMERIC,
    IsBracket INTEGER
);
CREATE TABLE CarClass (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT
);
CREATE TABLE Race (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    RaceNum INTEGER,
    Runid INTEGER
);
CREATE TABLE Run (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    RacerId INTEGER,
    LaneNum INTEGER,
    CarId INTEGER,
    Dialin NUMERIC,
    RT NUMERIC,
    IT1 NUMERIC,
    IT2 NUMERIC,
    IT3 NUMERIC,
    IT4 NUMERIC,
    time TEXT,
    ITspeed NUMERIC,
    Speed NUMERIC,
    ET NUMERIC,
    ET_DI NUMERIC,
    TT NUMERIC,
    WM NUMERIC,
    Position INTEGER,
    Bye INTEGER,
    WinNotes TEXT,
    DNF INTEGER
);
CREATE TABLE Bracket (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    TournementId INTEGER,
    Round INTEGER,
    RaceNum INTEGER,
    Lane INTEGER,
    RacerId INTEGER,
    CarId INTEGER,
    Num TEXT,
    Name TEXT,
    IsPaired INTEGER,
    IsRaced INTEGER,
    Win INTEGER,
    Bye INTEGER,
    IsBuyBack INTEGER
);
