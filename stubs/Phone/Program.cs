// The console phone: starts ErgoMobile, prints its screen, and runs one command a line from standard input.
using System;

// the app's own console writes go to standard error with its log, as on Android they go to logcat
var screen = Console.Out;
Console.SetOut(Console.Error);
var phone = new Phone.Phone();
screen.WriteLine(phone.Launch());
string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line == "") continue;
    if (line == "quit") break;
    screen.WriteLine("> " + line);
    screen.WriteLine(phone.Run(line));
}
