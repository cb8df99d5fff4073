using System.Windows.Forms;

namespace DP900Library
{
    /// <summary>
    /// Works out trap speed and decides race winners from a pair of runs.
    /// </summary>
    public class RaceContoller
    {
        /// <summary>
        /// Trap length in inches; zero makes every speed zero.
        /// </summary>
        public decimal SpeedTrapInInches { get; set; }
        /// <summary>
        /// When false, speeds are given in km/h instead.
        /// </summary>
        public bool MPH { get; set; } = true;
        /// <summary>
        /// When true, a double red light is judged on raw reaction time; otherwise reaction time
        /// minus dial-in is compared.
        /// </summary>
        public bool TrueStart;

        public RaceContoller()
        {

        }

        /// <summary>
        /// Speed over the trap from two time stamps in seconds. With a 66 inch trap and 0.05 s:
        /// 66*3600/5280/12/0.05 = 75 mph, or about 120.7 km/h.
        /// </summary>
        public decimal CalculateSpeed(decimal SpeedTimeStamp, decimal TotalTimeStamp)
        {
            decimal elapsedTime = TotalTimeStamp - SpeedTimeStamp;
            // Equal stamps would divide by zero, so zero speed is returned instead.
            if (elapsedTime == 0) return 0.0M;

            decimal mph = SpeedTrapInInches * 3600 / 5280 / 12 / elapsedTime;
            if (MPH)
                return mph;
            else
                return mph * 1.60934M;
        }

        /// <summary>
        /// Same conversion with an elapsed trap time given directly; a zero time returns zero
        /// rather than throwing.
        /// </summary>
        public decimal CalculateSpeed(long speedTrapTime)
        {
            if (speedTrapTime == 0) return 0.0M;
            decimal mph = (SpeedTrapInInches * 3600) / 5280 / 12 / speedTrapTime;
            if (MPH)
                return mph;
            else
                return mph * 1.60934M;
        }
        public void LogRace(RunModel runLeft, RunModel runRight)
        {
            DataAccess.SaveRun(runLeft);
            DataAccess.SaveRun(runRight);
        }

        /// <summary>
        /// Sets WM, ET_DI and Position on both runs; checks run in order of byes, DNF, red lights,
        /// breakouts, margin, then speed, and the first one that decides returns.
        /// </summary>
        public void ComputeRaceWinner(RunModel runLeft, RunModel runRight)
        {
            decimal dlLeft = runLeft.Dialin;
            decimal dlRight = runRight.Dialin;
            //WM = what margin
            runLeft.WM = runRight.TT - runLeft.TT + dlLeft - dlRight;
            runRight.WM = runLeft.TT - runRight.TT + dlRight - dlLeft;

            runLeft.ET_DI = runLeft.ET - runLeft.Dialin;
            runRight.ET_DI = runRight.ET - runRight.Dialin;


            // Both start as the loser; the later checks mostly set only the winner's Position, so
            // the loser keeps this value.
            runRight.Position = ((int)(Enumerations.PositionRaceWinner.loser));
            runLeft.Position = ((int)(Enumerations.PositionRaceWinner.loser));

            //See if we have a BYE 
            if (DataAccess.GetCarById(runLeft.CarId).Name == "--BYE--")
            {
                runLeft.Position = ((int)(Enumerations.PositionRaceWinner.loser));
                runRight.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                return;
            }
            else
            {
                if (DataAccess.GetCarById(runRight.CarId).Name == "--BYE--")
                {
                    runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                    runRight.Position = ((int)(Enumerations.PositionRaceWinner.loser));
                    return;
                }
            }

            //Check for one runner DNF (did not finish)
            if (runLeft.DNF && runRight.DNF)
            {
                //Both cars DNF need to see if one is Red and other isn't
                if (runLeft.RT < 0 && runRight.RT >= 0)
                {
                    runRight.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                    runLeft.Position = ((int)(Enumerations.PositionRaceWinner.loser));
                    return;
                }
                else
                {
                    if (runLeft.RT >= 0 && runRight.RT < 0)
                    {
                        runRight.Position = ((int)(Enumerations.PositionRaceWinner.loser));
                        runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                        return;
                    }
                    else //Both DNF( not red light) and both Red lights, winner is one with least Red Light time
                    {
                        if (runLeft.RT < 0 && runRight.RT < 0)
                        {
                            // With both red, the RT closer to zero wins, and a tie goes to the
                            // left lane.
                            if (runLeft.RT >= runRight.RT)
                            {
                                runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                                runRight.Position = ((int)(Enumerations.PositionRaceWinner.loser));
                                return;
                            }
                            else
                            {
                                runRight.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                                runLeft.Position = ((int)(Enumerations.PositionRaceWinner.loser));
                                return;
                            }
                        }
                        else
                        {
                            // Both DNF without a red light, or only one DNF on a zero RT, falls
                            // here, and the left lane is given the win.
                            runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                            runRight.Position = ((int)(Enumerations.PositionRaceWinner.loser));
                            return;
                        }
                    }
                }
            }
            else
            {
                //Both Cars didn't DNF if one DNF it is a Loser
                if (runLeft.DNF)
                {
                    runRight.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                    runLeft.Position = ((int)(Enumerations.PositionRaceWinner.loser));
                    return;
                }
                if (runRight.DNF)
                {
                    runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                    runRight.Position = ((int)(Enumerations.PositionRaceWinner.loser));
                    return;
                }
            }
            //Check for both racers going Red
            if (runLeft.RT < 0 && runRight.RT < 0)
            {
                // If both RTs are equal, nothing is set here and the later checks decide.
                if (TrueStart)
                {
                    if ((runLeft.RT < 0 && runRight.RT < 0) && (runLeft.RT != runRight.RT))
                    {
                        if (runLeft.RT < runRight.RT)
                        {
                            //Right car has least negative reaction time
                            //, so has the least red light time and is the winner
                            runRight.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                            return;
                        }
                        else
                        {
                            runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                            return;
                        }
                    }
                }
                else
                {
                    // Subtracting the dial-in compares how early each car left against its own
                    // handicapped start.
                    if ((runLeft.RT < 0 && runRight.RT < 0) && (runLeft.RT - dlLeft != runRight.RT - dlRight))
                    {
                        if (runLeft.RT - dlLeft < runRight.RT - dlRight)
                        {
                            //Right car has least negative reaction time
                            //, so has the least red light time and is the winner
                            runRight.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                            return;
                        }
                        else
                        {
                            if (runLeft.RT - dlLeft > runRight.RT - dlRight)
                            {
                                //Left has least red light time and is the winner
                                runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                                return;
                            }
                        }
                    }
                }
            }
            //One go red but other doesn't
            if (runLeft.RT != runRight.RT)
            {
                if (runLeft.RT < 0)
                {
                    runRight.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                    return;
                }
                if (runRight.RT < 0)
                {
                    runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                    return;
                }
            }
            //if not a heads up race
            if ((dlLeft != 0) || (dlRight != 0))
            {
                //Both breakout check for ET - DI
                if (runLeft.ET_DI < 0 && runRight.ET_DI < 0)
                {
                    // Equal ET_DI values fall through to the margin check.
                    if (runLeft.ET_DI < runRight.ET_DI)
                    {
                        //Right has least negative ET - DI
                        runRight.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                        return;
                    }
                    else
                    {
                        if (runLeft.ET_DI > runRight.ET_DI)
                        {
                            //Left has least negative ET - DI
                            runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                            return;
                        }
                    }
                }
                else  //Just one breakout check other
                {
                    // ET exactly equal to dial-in gives ET_DI of zero, which is not a breakout.
                    if (runLeft.ET_DI < 0)
                    {
                        //Left breakout, Right did not
                        runRight.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                        return;
                    }
                    else
                    {
                        if (runRight.ET_DI < 0)
                        {
                            //Right breakout, Left did not
                            runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                            return;
                        }
                    }
                }

            }

            //No winner yet lets see who has best margin of victory
            if (runLeft.WM > runRight.WM)
            {
                runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
            }
            else
            {
                if (runLeft.WM < runRight.WM)
                {
                    runRight.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                }
                else  //Tied Margin, winner is one with best speed
                {
                    // An exact tie in margin goes to the higher speed, and equal speeds give the
                    // right lane the win.
                    if (runLeft.WM == runRight.WM)
                    {
                        if (runLeft.Speed > runRight.Speed)
                        {
                            runLeft.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                        }
                        else
                        {
                            runRight.Position = ((int)(Enumerations.PositionRaceWinner.winner));
                        }
                    }
                }

            }
        }
    }
}
