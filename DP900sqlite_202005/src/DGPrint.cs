/*
 * Prints a block of text on the default printer, one line per row in 10-point Arial. print loads
 * the text into a reader held in a field, then PrintDocument.Print raises pd_PrintPage once per
 * page. Each call draws as many lines as fit and asks for another page while the reader still has
 * text, so the field must be set before Print starts.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.IO;

namespace DP900sqlite_202005
{
    public class DGPrint
    {
        private System.ComponentModel.Container components;

        private System.Windows.Forms.Button printButton;
        private System.Drawing.Font printFont;
        private System.IO.StreamReader streamToPrint;



        public void print(string s)
        {
            MemoryStream stream = new MemoryStream();

            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            // The reader stays open across pages, so each page handler call resumes where the
            // previous one stopped.
            streamToPrint = new StreamReader(stream);
            printFont = new Font("Arial", 10);
            PrintDocument pd = new System.Drawing.Printing.PrintDocument();
            pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
            // Print returns only after every page has been handled, so the writer, document and
            // font can be released afterwards.
            pd.Print();
            writer.Close();
            pd.Dispose();
            printFont.Dispose();




        }


        private void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            float yPos = 0;
            int count = 0;
            float leftMargin = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;
            string line = null;
            // This is the number of lines that fit between the top and bottom margins, e.g. a
            // 500-unit height with a 16-unit line gives 31.25.
            float linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);

            // Lines are read one at a time until the page is full; what is left goes on the next
            // page.
            while (count < linesPerPage && ((line = streamToPrint.ReadLine()) != null))
            {
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(line, printFont, Brushes.Black, leftMargin, yPos, new StringFormat());
                count++;
            }
            // Peek returns -1 at the end of the stream, so any remaining character asks for
            // another page.
            if (streamToPrint.Peek() >= 0)
            {
                ev.HasMorePages = true;
            }
            else
            {
                ev.HasMorePages = false;
            }
        }

    }
}
