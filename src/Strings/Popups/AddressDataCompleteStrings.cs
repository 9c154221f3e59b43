/*
 * Popup title and field labels for completing an address: postal code, street, number,
 * neighborhood, city, state and complement.
 */
namespace CynoTo.Strings.Popups
{
    /// <summary>
    /// Labels of the popup that completes an address.
    /// </summary>
    public static class AddressDataCompleteStrings
    {
        public const string title = "Complete o endereço";
        public const string cep = "CEP";
        public const string address = "Logradouro";
        /// <summary>
        /// A missing number is also what ErrorStrings.AddressWithoutNumber reports.
        /// </summary>
        public const string number = "Número";
        public const string neighborhood = "Bairro";
        public const string city = "Cidade";
        public const string state = "Estado";
        public const string complement = "Complemento";
    }
}
