// Stands in for the staff web service's client (the AGWebService web reference of the staff QR scanner):
// CheckOperator looks the scanned code up in employees.csv beside this assembly (Name,Code,Status,Avatar)
// and returns the employee's row; an avatar is a picture in avatars/, given as a file:// address. On an offline
// device (the setting network=off) the call fails as the web reference's does.
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;

namespace AGWebService
{
    public class WebSrv
    {
        public DataTable CheckOperator(string code)
        {
            if (StandIn.Phone.Offline)
                throw new WebException("Unable to resolve host: No address associated with hostname", WebExceptionStatus.NameResolutionFailure);
            var table = new DataTable("Operator");
            foreach (var column in new[] { "Name", "Code", "Status", "Avatar" })
                table.Columns.Add(column);
            string folder = Path.GetDirectoryName(typeof(WebSrv).Assembly.Location);
            foreach (var line in File.ReadLines(Path.Combine(folder, "employees.csv")).Skip(1))
            {
                var field = line.Split(',');
                if (field.Length == 4 && field[1] == code)
                    table.Rows.Add(field[0], field[1], field[2], new Uri(Path.Combine(folder, "avatars", field[3])).AbsoluteUri);
            }
            return table;
        }
    }
}
