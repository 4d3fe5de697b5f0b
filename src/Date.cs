using System;

namespace belreria
{
	/// <summary>
	/// Date, event ID and colour kept together as one entry.
	/// </summary>
	public class Date 
    {
        public DateTime aDate;
        public int EventID;
        public int nColor;

        public Date(DateTime dt, int ID, int nCol)
        {
            aDate = dt;
            EventID = ID;
            nColor = nCol;

        }

    }

}
