/*
 * Payload for resolving an account conflict: a vincular flag, a tokenAplicacao value and four
 * encrypted-named identifiers.
 */
namespace CynoTo.User.Models
{
    public class ResolveConflictModel
    {
        public bool vincular { get; set; }
        public string tokenAplicacao { get; set; }
        public string idPessoaEncrypted { get; set; }
        public string idUsuarioExternoEncrypted { get; set; }
        public string usernameUsuarioExternoEncrypted { get; set; }
        public string idUsuarioEncrypted { get; set; }
    }
}
