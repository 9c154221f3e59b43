/*
 * One row of the user's request list. It keeps the raw status in a private field. The Status
 * getter recases that value, and ColorByStatus maps the recased value to a color.
 */
using System;

namespace CynoTo.Models.Request
{
    public class MyRequestsListModel
    {
        private string status;

        public string UrlImage { get; set; }
        public string Name { get; set; }
        public string Status 
        {
            get
            {
                // Lowercases the stored value and capitalizes its first character, so "EM
                // ANDAMENTO" becomes "Em andamento". Reading Status throws if the stored value is
                // null or empty.
                var charArray = status.ToLower().ToCharArray();
                charArray[0] = char.ToUpper(charArray[0]);
                return new string(charArray);
            }
            set
            {
                status = value;
            }
        }
        public string StatusString { get; set; }
        public string Protocolo { get; set; }
        public int IdRequest { get; set; }

        public Color ColorByStatus
        {
            get
            {
                // Compares the lowercased value against four status words. Any other value falls
                // through to green, the same color used for "aberta".
                if(Status.ToLower().Equals("aberta")) return Colors.Green;
                else if (Status.ToLower().Equals("finalizada")) return Colors.Black;
                else if (Status.ToLower().Equals("cancelada")) return Colors.Red;
                else if (Status.ToLower().Equals("em andamento")) return Colors.Gold;
                return Colors.Green;
            }
        }
    }
}
