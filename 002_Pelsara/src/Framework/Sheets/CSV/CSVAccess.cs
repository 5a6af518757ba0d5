/*
 * Reads spreadsheet worksheets as CSV tables. Any document URL is reduced to its ID and rebuilt on
 * a fixed spreadsheet base URL before CSVTable receives it.
 */
using System.Collections.Generic;
using Pelsara.Framework.Sheets.CSV.Impl;

namespace Pelsara.Framework.Sheets.CSV
{
	public static class CSVAccess
	{

		public static List<string> GetTableColumnNames (string documentUrl, string worksheetName, bool isTransposed)
		{
			return CSVTable.GetColumnNames (GetNormalizedDocumentURL (documentUrl), worksheetName, isTransposed);
		}

		public static ITable GetTable (System.Type targetSheetRecordType, string documentUrl, string worksheetName, bool isTransposed)
		{
			return new CSVTable (targetSheetRecordType, GetNormalizedDocumentURL (documentUrl), worksheetName, isTransposed);
		}

		static string GetNormalizedDocumentURL (string documentUrl)
		{
			// Takes the text between "/d/" and the next '/' as the document ID, so the URL must
			// contain both. Example: ".../d/ABC/edit" gives the ID "ABC" and a URL ending in
			// "/d/ABC/".
			int pos1 = documentUrl.IndexOf ("/d/", System.StringComparison.Ordinal);
			int pos2 = documentUrl.IndexOf ("/", pos1 + 3, System.StringComparison.Ordinal);
			string documentId = documentUrl.Substring (pos1 + 3, pos2 - pos1 - 3);
			string finalDocumentURL = "https://docs.google.com/spreadsheets/d/" + documentId + "/";
			return finalDocumentURL;
		}

	}
}
