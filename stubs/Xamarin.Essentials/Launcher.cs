// Stand-in for Xamarin.Essentials: Launcher and Email, which print what the phone would open or send.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Unlike Xamarin.Essentials, nothing is opened or composed; each call only prints its input.
    /// </summary>
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine("launcher: open " + uri.OriginalString);
            return Task.CompletedTask;
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"email: to {string.Join(", ", message.To)}; subject {message.Subject}; body {message.Body}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public List<string> To { get; set; } = new List<string>();
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}
