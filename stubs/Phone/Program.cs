// Stands in for the phone: boots the app and reads the user's hand from standard input, one line at a time
// ("N" tap, "N=text" type, "N!" return key, "back", "wait MS", "map LAT LNG", "js TEXT", "quit"), printing
// the screen after each. Preferences are kept in a JSON file (PHONE_PREFERENCES, else the user's local
// app-data folder), so a relaunch by hand keeps them.
using System.Text.Json;
using PhoneHost;

var file = Environment.GetEnvironmentVariable("PHONE_PREFERENCES")
    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CynoTo.Phone", "preferences.json");
var preferences = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))! : new();

using var phone = Phone.Boot(preferences);
Console.WriteLine(phone.Do(""));
while (Console.ReadLine() is { } line && line.Trim() != "quit")
{
    if (Console.IsInputRedirected)
        Console.WriteLine("> " + line);
    Console.WriteLine(phone.Do(line));
    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file))!);
    lock (preferences)
        File.WriteAllText(file, JsonSerializer.Serialize(preferences));
}
