/*
 * Details of one request as deserialized by RequestDetailsService.GetRequestDetails. The raw
 * status sits in a private field. The status getter normalizes it, and steps and ColorByStatus
 * both read that normalized value. Every derived member therefore needs a non-empty status, and
 * reading any of them throws when the status is null or empty.
 */
namespace CynoTo.Models.Request
{
    public class RequestDetailsModel
    {
        private string stat;

        public int idRequest { get; set; }
        public string name { get; set; }
        public string status
        {
            get
            {
                // Lowercases the value, capitalizes the first character and turns underscores into
                // spaces. For example, "EM_ANDAMENTO" becomes "Em andamento", which then matches
                // the "em andamento" checks below.
                var charArray = stat.ToLower().ToCharArray();
                charArray[0] = char.ToUpper(charArray[0]);
                return new string(charArray).Replace("_", " ");
            }
            set
            {
                stat = value;
            }
        }
        public DateTime startDate { get; set; }
        public string description { get; set; }
        public string pesquisaSatisfacao { get; set; }
        public string historic { get; set; }
        public string endereco { get; set; }
        public bool isCancel { get; set; }
        public string stringHtml { get; set; }
        /// <summary>Each attachment's file name and when it was sent.</summary>
        public Dictionary<string, DateTime> anexos { get; set; }

        public int steps
        {
            get
            {
                // Returns 3 for "aberta" or "em andamento", 4 for "finalizada" or "cancelada", and
                // 2 for any other status.
                if(status.ToLower().Equals("aberta")) return 3;
                else if(status.ToLower().Equals("finalizada")) return 4;
                else if (status.ToLower().Equals("cancelada")) return 4;
                else if (status.ToLower().Equals("em andamento")) return 3;
                return 2;
            }
        }
        public bool HasAddress
        {
            get
            {
                // Null or empty text means no address.
                if (string.IsNullOrEmpty(endereco))
                {
                    return false;
                }
                // Strips every ",  - " piece and checks whether anything is left. For example, ",
                // - " alone becomes empty and gives false, while "Rua A, 12 - Centro" stays
                // non-empty and gives true.
                return endereco.Replace(",  - ", "") != string.Empty;
            }
        }

        public Color ColorByStatus
        {
            get
            {
                // Uses the same mapping as MyRequestsListModel.ColorByStatus. Unknown statuses
                // also give green.
                if (status.ToLower().Equals("aberta")) return Colors.Green;
                else if (status.ToLower().Equals("finalizada")) return Colors.Black;
                else if (status.ToLower().Equals("cancelada")) return Colors.Red;
                else if (status.ToLower().Equals("em andamento")) return Colors.Gold;
                return Colors.Green;
            }
        }
        public bool IsAnnon { get; set; }
    }
}
