/*
 * Describes an app publisher as a wrapper item with a child item and a set of labelled buttons.
 * The child loads the publisher's apps from the current platform's store source. The constructor
 * picks that child by runtime platform and stores both store identifiers. Every AddButton overload
 * ends in the Buttons dictionary.
 */
using Xamarin.Forms;

using NordaLix;
using NordaLix.UI;
using NordaLix.Xamarin;
using NordaLix.Api.Android;

using System;
using System.Timers;
using System.Collections.Generic;

namespace NordaLix.Api.iTunes
{
    public class AppPublisher : WrapperItem
    {
        public string iTunes { get; set; }
        public string Android { get; set; }

        public string Privacy { get; set; }
        public string Terms { get; set; }

        /// <summary>
        /// Keyed by button text; AddButton uses Dictionary.Add, so a second button with the same
        /// text throws ArgumentException.
        /// </summary>
        public Dictionary<string, EventHandler> Buttons = new Dictionary<string, EventHandler> ();

        public AppPublisher (string title, string itunes, string android): base() {
            // Only Android gets the AndroidPublisher child; every other platform falls to an
            // iTunes lookup by id for software media.
            if (Device.RuntimePlatform == Device.Android) {
                this.ChildItem = new AndroidPublisher (android);
            } else {
                this.ChildItem = new iTunesLookup (itunes, global::NordaLix.Api.iTunes.iTunes.FIELD_ID, global::NordaLix.Api.iTunes.iTunes.MEDIA_SOFTWARE);
            }
            this.iTunes = itunes;
            this.Android = android;
            this.Title = title;
            IsSingle = false;
            HandleChildren = NordaLix.OPEN_BROWSER;
        }

        public void AddButton(string text, string url) {
            AddButton (text, async delegate (Object sender, EventArgs args) {
                PlatformUtilsInterface.OpenUrl(url);
            });
        }

        /// <summary>
        /// Opens the url through NordaLix.Open with the given parent and the shared design, instead
        /// of handing it to the platform browser as the two-string overload does.
        /// </summary>
        public void AddButton(string text, string url, Parent parent) {
            AddButton (text, async delegate (Object sender, EventArgs args) {
                await NordaLix.Open(url, parent, NordaLix.Design);
            });
        }

        public void AddButton(string text, EventHandler callback) {
            Buttons.Add (text, callback);
        }
    }
}
