/*
 * A menu item holding a bindable Title and a plain TargetType; only Title notifies bindings when
 * changed, TargetType does not.
 */
using System;
using Xamarin.Forms;

namespace WordsGame
{
    public class FlyoutPageItem : BindableObject
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(FlyoutPageItem));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Type TargetType { get; set; }
    }
}
