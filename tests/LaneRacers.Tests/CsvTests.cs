/*
 * Checks that CsvReader.Parse fills a list of rows from CSV text, keeping commas, line breaks and
 * doubled quotes inside one quoted cell.
 */
using System.Collections.Generic;
using Pelsara.Framework.Helpers.CommaSeperatedValues;
using Xunit;

namespace LaneRacers.Tests
{
    public class CsvTests
    {
        [Fact]
        public void ParseKeepsQuotedCommasLineBreaksAndQuotesInOneCell()
        {
            List<List<string>> rows = new List<List<string>>();

            // Both \r\n and \n end a row, and a trailing comma leaves an empty last cell.
            CsvReader.Parse("id,text,size\r\n\"a, b\",\"said \"\"hi\"\"\nthen left\",\n,\"\",5\"\n", rows);

            Assert.Equal(3, rows.Count);
            Assert.Equal(new[] { "id", "text", "size" }, rows[0]);
            Assert.Equal(new[] { "a, b", "said \"hi\"\nthen left", "" }, rows[1]);
            // A quote inside an unquoted cell stays as text, as in 5".
            Assert.Equal(new[] { "", "", "5\"" }, rows[2]);
        }
    }
}
