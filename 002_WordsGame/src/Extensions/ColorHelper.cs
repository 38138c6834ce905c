/*
 * Builds a palette of evenly spaced hues once and hands the colours out in palette order. When
 * none are free, the full palette is refilled, so after count calls the colours repeat.
 * MarkColorUsed takes a colour out of the free list, and ResetPalette makes every palette colour
 * free again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace WordsGame.Extensions
{
    // Hands out distinct colours for the words of a board, one hue a word.
    public class ColorHelper
    {
        private readonly List<Color> _palette;
        private List<Color> _freeColors;

        public ColorHelper(int count)
        {
            // With count 6 the hues are 0, 60, 120, 180, 240 and 300; a count below 1 is treated
            // as 1, which gives one colour at hue 0.
            _palette = Enumerable.Range(0, Math.Max(count, 1)).Select(i => FromHue(i * 360.0 / Math.Max(count, 1))).ToList();
            ResetPalette();
        }

        public Color GetGoodColor()
        {
            if (!_freeColors.Any())
            {
                ResetPalette();
            }

            var color = _freeColors[0];
            _freeColors.RemoveAt(0);
            return color;
        }

        public void MarkColorUsed(Color color)
        {
            _freeColors.Remove(color);
        }

        public void ResetPalette()
        {
            _freeColors = new List<Color>(_palette);
        }

        private static Color FromHue(double hue)
        {
            const double value = 235, min = 130;
            // x rises and falls between min and value across each 60-degree sector. For hue 90, 90
            // / 60 % 2 is 1.5, so x = 105 * 0.5 + 130 = 182.5, and sector 1 gives the colour (182,
            // 235, 130); every channel stays between 130 and 235.
            var x = (value - min) * (1 - Math.Abs(hue / 60 % 2 - 1)) + min;
            var sector = (int)(hue / 60) % 6;
            var rgb = new[] { new[] { value, x, min }, new[] { x, value, min }, new[] { min, value, x },
                              new[] { min, x, value }, new[] { x, min, value }, new[] { value, min, x } }[sector];
            return Color.FromRgb((int)rgb[0], (int)rgb[1], (int)rgb[2]);
        }
    }
}
