using System.Threading.Tasks;
using CynoTo.Models.User;

namespace CynoTo.Helpers
{
    /// <summary>
    /// Navigation taking the signed-in user to a page given by type.
    /// </summary>
    public interface INavNavigationHelper
    {
        Task PushAsync<TPage>(UserModel user = null) where TPage : Page;

        /// <summary>
        /// Replaces the main page with the page in a new navigation page, rather than pushing it.
        /// </summary>
        Task NewMainPageAsync<TPage>(UserModel user) where TPage : Page;
    }
}
