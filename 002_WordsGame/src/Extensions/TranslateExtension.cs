/*
 * XAML markup extension that turns its Text key into a one-way binding to the shared localization
 * manager's indexer, so the string it shows follows culture changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Extensions
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding($"[{Text}]", BindingMode.OneWay, source: LocalizationResourceManager.Instance);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
