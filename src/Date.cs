using System;

namespace belreria
{
	/// <summary>
	/// Date, position of its event in the event list and colour kept together as one entry.
	/// </summary>
	public class Date 
    {
        public DateTime aDate;
        public int EventIndex;
        public int nColor;

        public Date(DateTime dt, int index, int nCol)
        {
            aDate = dt;
            EventIndex = index;
            nColor = nCol;

        }

    }

}
