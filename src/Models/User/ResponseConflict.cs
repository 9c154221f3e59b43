/*
 * Person and user records held in UserModel.ResolveRegistry next to the HasConflict flag. They
 * include plain and encrypted-named identifiers, contact data and the registration date.
 */
using System;

namespace CynoTo.Models.User
{
    public class ResponseConflict
    {
        public string idUsuarioExternoEncrypted { get; set; }
        public string idPessoa { get; set; }
        public string emailPessoa { get; set; }
        public string usernameUsuarioExternoEncrypted { get; set; }
        public string loginUsuario { get; set; }
        public string idUsuario { get; set; }
        public DateTime dataCadastroUsuario { get; set; }
        public string cpfPessoa { get; set; }
        public string nomePessoa { get; set; }
    }
}
