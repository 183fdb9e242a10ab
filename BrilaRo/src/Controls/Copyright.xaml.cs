using BrilaRo.Helpers;

namespace BrilaRo.Controls
{
    public class CopyrightLabel : Label
    {
        public CopyrightLabel()
        {
            Style = (Style)this.FindResource("CaptionLabelStyle");
            HorizontalOptions = LayoutOptions.Center;

            FormattedText = new FormattedString();

            // The {0} placeholder in Lbl_Copyright receives the device-clock year at construction
            // time. The label does not update it later.
            FormattedText.Spans.Add(new Span()
            {
                Text = string.Format(Garlelio.Localization.AppResources.Lbl_Copyright, DateTime.Now.Year),
                TextColor = (Color)this.FindResource("FooterTextColor1"),
                FontFamily = "Inter300",
                FontSize = 12
            });

            FormattedText.Spans.Add(new Span()
            {
                TextColor = (Color)ResourceHelpers.FindResource(this, "FooterTextColor1"),
                Text = " ",
                FontFamily = "Inter300",
                FontSize = 12
            });

            // The spans render in the order they are added, so reordering these calls reorders the
            // visible sentence.
            FormattedText.Spans.Add(GetGarlelioSpan());

            FormattedText.Spans.Add(new Span()
            {
                TextColor = (Color)ResourceHelpers.FindResource(this, "FooterTextColor1"),
                Text = ". ",
                FontFamily = "Inter300",
                FontSize = 12
            });

            FormattedText.Spans.Add(new Span()
            {
                Text = Garlelio.Localization.AppResources.Lbl_AllRightsReserved,
                TextColor = (Color)this.FindResource("FooterTextColor1"),
                FontFamily = "Inter300",
                FontSize = 12
            });

            // The recognizer sits on the whole label rather than on the name span, so tapping any
            // part of the text opens the link.
            TapGestureRecognizer recognizer = new TapGestureRecognizer();
            recognizer.Tapped += async (s, e) =>
            {
                Uri uri = new Uri("https://www.vendor.example/");
                await Browser.Default.OpenAsync(uri, BrowserLaunchMode.External);
            };
            this.GestureRecognizers.Add(recognizer);
        }

        /// <summary>
        /// This is the only span using FooterTextColor2, which sets the name apart from the
        /// surrounding FooterTextColor1 text.
        /// </summary>
        Span GetGarlelioSpan()
		{
            return new Span()
            {
                Text = Garlelio.Localization.AppResources.Lbl_Garlelio,
                TextColor = (Color)ResourceHelpers.FindResource(this, "FooterTextColor2"),
                FontFamily = "Inter300",
                FontSize = 12
            };
        }
    }
}
