/*
 * Data holder for one software entry, with public fields and no behaviour. It covers name,
 * version, description, images, source, licence, language, type, size and system. It also holds
 * rank, hit counters for day, week, month and all time with a date beside the first three, flags,
 * grade, category and author details.
 */
using System;

namespace quatetra
{
	/// <summary>
	/// Summary description for SoftInfoDetails.
	/// </summary>
	#region ÀàSoftInfoDetails
	public class SoftInfoDetails
	{
		public int SoftID;
		public string SoftName;
		public string SoftVer;
		public string Content;
		public string Images;
		public string SoftViewImg;
		public string SoftFrom;
		public string LicenceType;
		public string Lang;
		public string SoftType;
		public int SoftSize;
		public string System;
		public int Rank;
		public DateTime SoftTime;
		public int DayHits;
		public DateTime DayDate;
		public int WeekHits;
		public DateTime WeekDate;
		public int MonthHits;
		public DateTime MonthDate;
		public int AllHits;
		public string UserName;
		public bool IsActive;
		public bool IsCommend;
		public int avgGrade;
		public int EssayNum;
		public bool IsTop;
		public int RootID;
		public int CategoryID;
		public string CategoryName;
		public string RegURL;
		public string AuthorEmail;
		public int IsCreate;
	
	}
	#endregion
}
