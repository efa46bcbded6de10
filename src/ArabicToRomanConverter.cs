/*
 * Converts a positive integer to Roman numerals by greedy subtraction over a table of values and
 * symbols that includes the subtractive pairs such as 900 and 4. Zero or negative input gives an
 * empty string, and there is no upper bound: 4000 gives MMMM.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class ArabicToRomanConverter
{
    private static readonly Dictionary<int, string> _romanDictionary = new Dictionary<int, string>
    {
        {1000, "M"},
        {900, "CM"},
        {500, "D"},
        {400, "CD"},
        {100, "C"},
        {90, "XC"},
        {50, "L"},
        {40, "XL"},
        {10, "X"},
        {9, "IX"},
        {5, "V"},
        {4, "IV"},
        {1, "I"}
    };

    public string Convert(int arabicNumber)
    {
        StringBuilder sb = new StringBuilder();
        // Keeps only keys not above the input and relies on them coming out in the descending
        // order listed; for 14 that is 10, 9, 5, 4, 1, giving X, then skipping 9 and 5, then IV,
        // so XIV.
        List<int> numbers = _romanDictionary.Keys.Where(k => arabicNumber >= k).ToList();

        for (int i = 0; i < numbers.Count && arabicNumber > 0; ++i)
        {
            int arabicKey = numbers[i];
            int divide = arabicNumber / arabicKey;
            if (divide == 0)
                continue;

            for (int j = 0; j < divide; ++j)
            {
                sb.Append(_romanDictionary[arabicKey]);
                arabicNumber -= arabicKey;
            }
        }

        return sb.ToString();
    }
}
