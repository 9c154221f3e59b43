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
        /// Presumably replaces the root rather than pushing, by analogy with ShellNavigationHelper.
        /// </summary>
        Task NewMainPageAsync<TPage>(UserModel user) where TPage : Page;
    }
}
