/*
 * Gets an image or document path from the device by capturing a photo with the camera, picking a
 * photo from the gallery, or picking a Word or PDF file, and can also shrink a large photo stream
 * to bytes. Each picker first requests permissions through PermissionHelper. Storage access is
 * requested only on Android below major version 13 and is treated as granted everywhere else.
 * Refused permissions, a missing camera or a cancelled pick surface as exceptions carrying
 * ErrorStrings messages rather than as null results, so callers must catch them.
 */
using CynoTo.Strings;
using Microsoft.Maui.Graphics.Platform;
using File = System.IO.File;

namespace CynoTo.Helpers
{
    public class CameraHelper
    {

        /// <summary>
        /// Returns the path of a copy of the captured photo in the cache directory. Camera and
        /// storage permission must both be granted and capture must be supported, or an exception
        /// is thrown.
        /// </summary>
        public static async Task<String> TakePhoto()
        {
            PermissionStatus CameraPermission;
            PermissionStatus StoragePermission;

            CameraPermission = await PermissionHelper.CheckAndRequestCameraPermission();
            if (DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major < 13)
            {
                StoragePermission = await PermissionHelper.CheckAndRequestStoragePermission();
            }
            else
            {
                StoragePermission = PermissionStatus.Granted;
            }


            if (CameraPermission.Equals(PermissionStatus.Granted) && StoragePermission.Equals(PermissionStatus.Granted))
            {
                if (MediaPicker.Default.IsCaptureSupported)
                {
                    #region Android Camera Fix
                    // On iOS the capture screen opens after a 100 ms pause; other platforms open
                    // it at once.
                    if (DeviceInfo.Platform.Equals(DevicePlatform.iOS))
                    {
                        await Task.Delay(100);
                    }
                    #endregion

                    var photo = await MediaPicker.Default.CapturePhotoAsync();

                    if (photo == null)
                        throw new Exception(ErrorStrings.ImageNotSelected);

                    // The copy keeps the picker's file name, so File.Create overwrites an earlier
                    // cached file of the same name; both streams are disposed when the method
                    // returns.
                    string localFilePath = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
                    using Stream sourceStream = await photo.OpenReadAsync();
                    using FileStream localFileStream = File.Create(localFilePath);
                    await sourceStream.CopyToAsync(localFileStream);

                    return localFilePath;

                }
                else
                    throw new Exception(ErrorStrings.CameraNotAvailable);
            }
            else
                throw new Exception(ErrorStrings.PermissionsNotGranted);
        }

        /// <summary>
        /// Returns the picked photo's own FullPath without copying it, unlike TakePhoto, and needs
        /// no camera permission.
        /// </summary>
        public static async Task<string> PickPhoto()
        {
            PermissionStatus StoragePermission;

            if (DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major < 13)
            {
                StoragePermission = await PermissionHelper.CheckAndRequestStoragePermission();
            }
            else
            {
                StoragePermission = PermissionStatus.Granted;
            }

            if (StoragePermission.Equals(PermissionStatus.Granted))
            {
                #region Android Camera Fix
                if (DeviceInfo.Platform.Equals(DevicePlatform.iOS))
                {
                    await Task.Delay(100);
                }
                #endregion

                var photo = await MediaPicker.Default.PickPhotoAsync();

                if (photo == null)
                    throw new Exception(ErrorStrings.ImageNotSelected);

                return photo.FullPath;
            }
            else
                throw new Exception(ErrorStrings.PermissionsNotGranted);
        }

        public static async Task<string> PickFile()
        {
            PermissionStatus StoragePermission;

            if (DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major < 13)
            {
                StoragePermission = await PermissionHelper.CheckAndRequestStoragePermission();
            }
            else
            {
                StoragePermission = PermissionStatus.Granted;
            }

            if (StoragePermission.Equals(PermissionStatus.Granted))
            {
                #region Android Camera Fix
                if (DeviceInfo.Platform.Equals(DevicePlatform.iOS))
                {
                    await Task.Delay(100);
                }
                #endregion

                // Allowed types are keyed per platform: MIME types on Android and uniform type
                // identifiers on iOS, each covering PDF plus one Word format.
                var options = new PickOptions
                {
                    FileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                    {
                        { DevicePlatform.Android, new[] { "application/msword", "application/pdf" } },
                        { DevicePlatform.iOS, new[] { "com.adobe.pdf", "org.openxmlformats.wordprocessingml.document" } },
                    })
                };
                var file = await FilePicker.PickAsync(options);

                if (file == null)
                    throw new Exception(ErrorStrings.FileNotSelected);

                return file.FullPath;
            }
            else
                throw new Exception(ErrorStrings.PermissionsNotGranted);
        }

        /// <summary>
        /// Instance method, unlike the static pickers. Streams above 5,000,000 bytes are decoded,
        /// scaled so the longer side is at most 720, and re-encoded with AsBytes; smaller streams
        /// come back as their raw bytes. Example: a 6,000,000-byte photo is downsized, while a
        /// 4,000,000-byte one is read unchanged.
        /// </summary>
        public async Task<byte[]> ResizePhotoStream(FileResult photo)
        {
            byte[] convertedContent = null;
            using (Stream stream = await photo.OpenReadAsync())
            {
                if (stream.Length > 5000000)
                {
                    var image = PlatformImage.FromStream(stream);
                    // A stream that cannot be decoded yields null instead of an exception.
                    if (image == null)
                        return convertedContent;

                    // The true argument disposes the decoded original once the smaller copy
                    // exists.
                    var imageResizer = image.Downsize(720, true);
                    return imageResizer.AsBytes();
                }

                using BinaryReader br = new(stream);
                // The cast cannot overflow here, since this branch only sees streams of at most
                // 5,000,000 bytes.
                convertedContent = br.ReadBytes((int)stream.Length);
            }
            return convertedContent;
        }

    }
}
