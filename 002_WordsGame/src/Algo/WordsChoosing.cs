/*
 * Picks random words, from a built-in list of Russian words or from a list the caller supplies,
 * whose lengths add up exactly to a required letter count. Words are drawn one at a time without
 * repeats. A draw that overshoots puts a random chosen word back, and the search stops as soon as
 * a single remaining word fills the gap exactly. RemoveWords shrinks the pool so that later calls
 * skip the words already used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WordsGame.Game;
using Xamarin.Forms;

namespace WordsGame.Algo
{
    public class WordsChoosing
    {
        private List<String> _wordsChooseFrom;

        public WordsChoosing() 
        {
            _wordsChooseFrom = new List<String>() 
            { 
                "АСТЕРОИД", "ГАЛАКТИКА", "ЗАТМЕНИЕ", "КВАЗАР", "КОМЕТА",
                "МЕТЕОР", "ОРБИТА", "ПЕРИГЕЛИЙ", "ПЛАНЕТА",
                "ПУЛЬСАР", "СОЗВЕЗДИЕ", "ТУМАННОСТЬ", "ФОТОСФЕРА",
                "АПОГЕЙ", "ПОЛНОЛУНИЕ", "ЗОДИАК", "СОЛНЦЕСТОЯНИЕ",
                "АФЕЛИЙ", "ЗЕНИТ", "КАРЛИК", "СВЕРХГИГАНТ", "СКОПЛЕНИЕ", 
                "БОЛИД", "ЛИМБ", "ЭКСЦЕНТРИСИТЕТ", "ВСЕЛЕННАЯ", "КОСМОНАВТ", 
                "ВОСХОД", "ЗАКАТ"
            }; 
        }

        public List<String> ChooseWords(Int32 lettersRequired, List<String> inputWords = null)
        {
            if(inputWords != null)
            {
                // A supplied list replaces the pool for this call and all later calls, with
                // duplicates removed.
                _wordsChooseFrom = inputWords.Distinct().ToList();
            }

            var lettersChosen = 0;
            var result = new List<String>();
            // Remaining candidates, with each word mapped to its length.
            var wordsLeft = _wordsChooseFrom.Select(x => new KeyValuePair<String, Int32>(x, x.Length)).ToDictionary(x => x.Key, x => x.Value);
            var _random = new Random();            
            var MAX_ATTEMPTS_AMOUNT = 10000;
            var attemptNumber = 0;
            // Stops on an exact total, an empty pool, or 10,000 iterations; as with
            // post-increment, exhausting the limit leaves attemptNumber at 10,001.
            while (lettersChosen != lettersRequired && wordsLeft.Count > 0 && attemptNumber++ < MAX_ATTEMPTS_AMOUNT)
            {
                var randomWord = wordsLeft.ElementAt(_random.Next(0, wordsLeft.Count)).Key;
                result.Add(randomWord);
                wordsLeft.Remove(randomWord);
                lettersChosen += randomWord.Length;

                // Computed once per iteration, before any undo below.
                var remainsLetters = lettersRequired - lettersChosen;

                // Overshoot: e.g. need 10, have 6, draw 8 → total 14, gap −4; a random chosen
                // word, possibly the new one, goes back to the pool and its length is subtracted.
                if (remainsLetters < 0)
                {
                    var wordToReturn = result[_random.Next(0, result.Count)];
                    result.Remove(wordToReturn);
                    wordsLeft[wordToReturn] = wordToReturn.Length;
                    lettersChosen -= wordToReturn.Length;
                }

                // Finishes early when some remaining word has exactly the missing length, e.g. a
                // gap of 5 with "ЗЕНИТ" still in the pool.
                if (wordsLeft.ContainsValue(remainsLetters))
                {
                    var wordsWithNecessaryLength = wordsLeft.Where(x => x.Value == remainsLetters);
                    var randomWordWithNecessaryLenght = wordsWithNecessaryLength.ElementAt(_random.Next(0, wordsWithNecessaryLength.Count())).Key;
                    result.Add(randomWordWithNecessaryLenght);
                    wordsLeft.Remove(randomWordWithNecessaryLenght);
                    break;
                }
            }

            // The lengths are summed again here because the loop can also end on an empty pool or
            // on the limit with a wrong total.
            if(attemptNumber > MAX_ATTEMPTS_AMOUNT || result.Sum(x => x.Length) != lettersRequired)
            {
                var separatedAllWords = String.Join(",", _wordsChooseFrom.Select(x => $"\"{x}\""));
                throw new Exception($"Unable to choose words for the board. Words: {separatedAllWords}");
            }

            return result;
        }

        /// <summary>
        /// Removes one occurrence of each given word from the pool.
        /// </summary>
        public void RemoveWords(List<String> words)
        {
            words.ForEach(x => _wordsChooseFrom.Remove(x));
        }
    }
}
