/*
 * Backs an about screen: reads the app version once through a platform service and exposes
 * bindable commands. The commands open external profile pages and a store page through the system
 * launcher, or compose a support email whose subject carries the app name and version. Each
 * command wraps its async method in a Command, so a tap starts the work without waiting for it to
 * finish.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using WordsGame.Resource;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WordsGame.Game
{
    public class AboutViewModel
    {
        public string AppVersionName { get; }
        public ICommand OpenTelegramCommand { get; set; }
        public ICommand OpenFacebookCommand { get; set; }
        public ICommand OpenPlayMarketCommand { get; set; }
        public ICommand SendEmailCommand { get; set; }

        public AboutViewModel()
        {
            // The version is resolved once at construction, so AppVersionName stays the same for
            // this instance's lifetime.
            var versionGetter = DependencyService.Get<IAppVersionGetter>();
            AppVersionName = versionGetter.GetVersionName();
            OpenTelegramCommand = new Command(async () => await OpenTelegram());
            OpenFacebookCommand = new Command(async () => await OpenFacebook());
            OpenPlayMarketCommand = new Command(async () => await OpenPlayMarket());
            // The subject joins the full app name, a space and "ver." with the version, e.g.
            // version "1.2" gives "<full name> ver.1.2". The body is empty and there is a single
            // fixed recipient.
            SendEmailCommand = new Command(async () => await SendEmail(AppResources.AppNameFull + " " + "ver." + AppVersionName, "", new List<string> { "support@studio.example" }));
        }

        public async Task OpenTelegram()
        {
            await Launcher.OpenAsync(new Uri("https://telegram.me/examplestudio"));
        }

        public async Task OpenFacebook()
        {
            await Launcher.OpenAsync(new Uri("https://www.facebook.com/profile.php?id=000000000000000"));
        }

        public async Task OpenPlayMarket()
        {
            await Launcher.OpenAsync(new Uri("market://details?id=com.example.wordsgame"));
        }

        /// <summary>
        /// Every exception from composing is swallowed, including an unsupported platform, so
        /// callers never see a failure.
        /// </summary>
        public async Task SendEmail(string subject, string body, List<string> recipients)
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipients
                };
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (Exception)
            {
            }
        }
    }
}
