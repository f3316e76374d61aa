using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace BELDENOR
{
    public static class Utils
    {
        // Asks for the permission when it is not granted yet; true when the app has it.
        public static async Task<bool> CheckPermissions(Permission permission)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                // Only the answer for the requested permission is read. Any answer other than
                // Granted makes the method return false.
                status = results[permission];
            }
            return status == PermissionStatus.Granted;
        }
    }
}
