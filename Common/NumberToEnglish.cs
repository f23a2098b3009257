/*
 * Turns an amount into words by rounding it to whole paise, then spelling the rupee part and the
 * paise part through one recursive helper, and ending with " Only".
 */
using System;

namespace Common.utils
{
    /// <summary>
    /// An amount in words, as the prints write it after "Rupees ": rupees in the Indian way
    /// (crore, lakh, thousand, hundred), then the paise: "One Lakh Five Thousand and Fifty Paise Only".
    /// </summary>
    public class NumberToEnglish
    {
        private static readonly string[] ones = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        private static readonly string[] tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

        public string changeCurrencyToWords(double amount)
        {
            // The sign is dropped and the amount is rounded to whole paise, with halves going up:
            // 1234.5 gives 123450, so 1234 rupees and 50 paise.
            long paise = (long)Math.Round(Math.Abs(amount) * 100, MidpointRounding.AwayFromZero);
            string words = toWords(paise / 100);
            // A whole amount gets no paise part, so 0 gives "Zero Only".
            if (paise % 100 != 0)
            {
                words += " and " + toWords(paise % 100) + " Paise";
            }
            return words + " Only";
        }

        private static string toWords(long number)
        {
            if (number < 20)
            {
                return ones[number];
            }
            if (number < 100)
            {
                return tens[number / 10] + (number % 10 == 0 ? string.Empty : " " + ones[number % 10]);
            }
            // Below 100 the two arrays suffice. Above that, the first unit not larger than the
            // number splits it, and the loop always stops by 100: 1234 gives "One Thousand" and
            // then "Two Hundred Thirty Four".
            long[] units = { 10000000, 100000, 1000, 100 };
            string[] names = { "Crore", "Lakh", "Thousand", "Hundred" };
            for (int i = 0; ; i++)
            {
                if (number >= units[i])
                {
                    return toWords(number / units[i]) + " " + names[i] + (number % units[i] == 0 ? string.Empty : " " + toWords(number % units[i]));
                }
            }
        }
    }
}
