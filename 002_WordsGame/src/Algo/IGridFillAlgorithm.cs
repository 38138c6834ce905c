/*
 * Declares one method giving letter cells by Point, grouped under string keys.
 */
using System;
using System.Collections.Generic;
using WordsGame.Game;
using Xamarin.Forms;

namespace WordsGame.Algo
{
    public interface IGridFillAlgorithm
    {
        Dictionary<String, Dictionary<Point, LetterCell>> GetFilledCells();
    }
}
