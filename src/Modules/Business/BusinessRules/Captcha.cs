/*
 * Generates a CAPTCHA challenge. GetCaptchaString draws random characters with a cryptographic
 * generator, shuffles them and keeps the first Length as CurrentValue. GetNewCaptchaImage renders
 * that text, bends it with a sine and cosine wave and scales it to ImageSize as CurrentImage, and
 * Refresh runs both steps. Every constructor first sets defaults through InitializeDefaultValues,
 * but only the Size constructor calls Refresh, so after the other two CurrentValue and
 * CurrentImage stay null until Refresh is called. IsValid compares against CurrentValue, so it is
 * meaningful only after a Refresh.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Security.Cryptography;

namespace BusinessRules
{
    public class Captcha
    {
        // Default values

        private const int DefaultLength = 6;
        private const int MaxLength = 12;
        /// <summary>
        /// Final bitmap size: the rendered image is scaled to ImageSize, and the default font's
        /// pixel height is taken from this height, 45.
        /// </summary>
        readonly Size DefaultImagesize = new Size { Width = 150, Height = 45 };
        private const double DefaultImageDistortion = 8;
        private const bool DefaultMatchCase = true;
        readonly CharacterOptions[] _DefaultCharacterTypes = new[] { CharacterOptions.Numeric, CharacterOptions.LowerCase };

        // Private field members

        private double _ImageDistortion;
        private CharacterOptions[] _CharacterTypes;
        private int _Length = DefaultLength;

        #region Constructors

        public Captcha()
        {
            InitializeDefaultValues();
        }


        /// <summary>
        /// Constructs a CAPTCHA control.
        /// </summary>
        /// <param name="imageSize">The size of the CAPTCHA image.</param>
        public Captcha(Size imageSize)
        {
            InitializeDefaultValues();
            ImageSize = imageSize;
            Refresh();
        }

        /// <summary>
        /// Constructs a Custom Settings Captcha Control.
        /// </summary>
        /// <param name="imageSize">
        /// Represents captcha image size.
        /// </param>
        /// <param name="imageFont">
        /// Represents captcha string font.
        /// </param>
        /// <param name="foreColor">
        /// Represents captcha image foreground color.
        /// </param>
        /// <param name="backColor">
        /// Represents captcha image background color.
        /// </param>
        /// <param name="length">
        /// Represents captcha string length.
        /// </param>
        /// <param name="matchCase">
        /// Represents whether to identified captcha string variations.
        /// </param>
        /// <param name="imageDistortion">
        /// Represents the amount of distortion on captcha image.
        /// </param>
        public Captcha(Size imageSize, Font imageFont, Color foreColor,
                            Color backColor, int length = 6, bool matchCase = true, double imageDistortion = 8)
        {
            InitializeDefaultValues();
            Length = length;
            MatchCase = matchCase;
            ImageSize = imageSize;
            Imagefont = imageFont;
            ForeColor = foreColor;
            BackColor = backColor;
            ImageDistortion = imageDistortion;
        }

        #endregion

        #region Public Members
        public string CurrentValue { get; private set; }

        public Image CurrentImage { get; private set; }
        /// <summary>
        /// Write-only from outside; a new value only affects the final scaling in
        /// GetNewCaptchaImage, because the font was already sized when defaults were set.
        /// </summary>
        public Size ImageSize { private get; set; }

        /// <summary>
        /// Specifies whether the CAPTCHA challenge validation is case-sensitive.
        /// </summary>
        public bool MatchCase { private get; set; }

        /// <summary>
        /// Gets or sets the CAPTCHA challenge string length.
        /// </summary>
        public int Length
        {
            get { return _Length; }
            // Out-of-range input is replaced rather than clamped: 0 or 13 both yield 6, while 12
            // is kept.
            set { _Length = value > MaxLength || value < 1 ? DefaultLength : value; }
        }

        public Font Imagefont { private get; set; }

        public Color ForeColor { private get; set; }
        public Color BackColor { private get; set; }

        /// <summary>
        /// Gets or sets the amount of distortion to apply to the Captcha challenge image.
        /// </summary>
        public double ImageDistortion
        {
            private get { return _ImageDistortion; }
            // Accepts 0 to 15 inclusive; anything else, such as -1 or 20, resets the distortion to
            // 8.
            set { _ImageDistortion = value < 0 || value > 15 ? DefaultImageDistortion : value; }
        }

        public FontStyle fontStyle { private get; set; }

        public string FontName { private get; set; }

        public CharacterOptions[] CharacterTypes
        {
            private get
            {
                // Duplicates are removed on read, so listing a type twice does not add a second
                // batch of characters.
                return _CharacterTypes.Distinct().ToArray();
            }
            set
            {
                // An empty array falls back to numeric plus lowercase; the query only counts the
                // elements, and a non-empty array is stored as given.
                _CharacterTypes = (from v in value select v).Count() <= 0 ? _DefaultCharacterTypes : value;
            }
        }

        /// <summary>
        /// Validates the CAPTCHA challenge input by the user.
        /// </summary>
        /// <param name="userInput">Input from the user to validate.</param>
        public bool IsValid(string userInput)
        {
            return IsValid(userInput, MatchCase);
        }

        /// <summary>
        /// Validates the CAPTCHA challenge input by the user.
        /// </summary>
        /// <param name="userInput">Input from the user to validate.</param>
        /// <param name="matchCase">Inclusion of lower-upper case to identify the Captcha string.</param>
        public bool IsValid(string userInput, bool matchCase)
        {
            MatchCase = matchCase;
            // Side effect: the matchCase argument becomes the stored MatchCase for later
            // one-argument calls. Case-insensitive mode upper-cases both strings, so "ab3" matches
            // "AB3".
            return matchCase ? userInput == CurrentValue : userInput.ToUpper() == CurrentValue.ToUpper();
        }
        /// <summary>
        /// Regenerates a new CAPTCHA challenge.
        /// </summary>
        public void Refresh()
        {
            // Generates and stores CurrentValue first, then draws it with the current font,
            // colours and distortion.
            CurrentImage = GetNewCaptchaImage(GetCaptchaString(), Imagefont, ForeColor, BackColor, ImageDistortion);
        }

        #endregion

        #region Private Methods

        private void InitializeDefaultValues()
        {
            Length = DefaultLength;
            MatchCase = DefaultMatchCase;
            ImageSize = DefaultImagesize;
            fontStyle = FontStyle.Regular;
            FontName = "TimesNewRoman";
            // The font's pixel height equals ImageSize.Height at this moment, the 45 px default;
            // later ImageSize changes do not rebuild the font.
            Imagefont = new Font(FontName, ImageSize.Height, fontStyle, GraphicsUnit.Pixel);
            ForeColor = Color.Blue;
            BackColor = Color.Yellow;
            ImageDistortion = DefaultImageDistortion;
            CharacterTypes = new[] { CharacterOptions.Numeric, CharacterOptions.LowerCase };
        }
        private string GetCaptchaString()
        {
            var length = Length;
            var captchaString = "";
            using (var r = new RNGCryptoServiceProvider())
            {
                foreach (CharacterOptions options in CharacterTypes)
                {
                    if (options == CharacterOptions.Numeric)
                    {
                        for (var i = 0; i < length; i++)
                            captchaString += NextInt(r, 48, 57).ToString();   //numbers
                    }

                    if (options == CharacterOptions.LowerCase)
                    {
                        for (var i = 0; i < length; i++)
                            captchaString += ((char)NextInt(r, 97, 122)).ToString();  //lower case
                    }

                    if (options == CharacterOptions.UpperCase)
                    {
                        for (var i = 0; i < length; i++)
                            captchaString += ((char)NextInt(r, 65, 90)).ToString();  //Upper cases
                    }
                    // Four separate code ranges are used so the special-character picks fall
                    // between, and never on, digits and letters.
                    if (options == CharacterOptions.SpecialCharacters)
                    {
                        for (var i = 0; i < length; i++)
                            captchaString += ((char)NextInt(r, 33, 47)).ToString();  //special characters
                        for (var i = 0; i < length; i++)
                            captchaString += ((char)NextInt(r, 58, 64)).ToString();  //special characters
                        for (var i = 0; i < length; i++)
                            captchaString += ((char)NextInt(r, 91, 96)).ToString();  //special characters
                        for (var i = 0; i < length; i++)
                            captchaString += ((char)NextInt(r, 123, 126)).ToString();  //special characters
                    }

                }
            }
            var scrampled = ScrambleWord(captchaString);
            // The shuffled text is cut to Length characters, so which character types show up in
            // the result depends on the shuffle; CurrentValue is set here as a side effect.
            CurrentValue = scrampled.Length > Length ? scrampled.Substring(0, Length) : scrampled;
            return CurrentValue;
        }

        private string ScrambleWord(string word)
        {
            char[] newword = new char[word.Length];
            using (var rand = new RNGCryptoServiceProvider())
            {
                int i = 0;
                // Builds a permutation: each pass takes the character at a random index out of the
                // remaining text and puts it in the next output slot, so the loop runs once per
                // character and fills the array exactly.
                while (word.Length > 0)
                {
                    int next = NextInt(rand, 0, word.Length - 1);
                    newword[i] = word[next];
                    word = word.Substring(0, next) + word.Substring(next + 1);
                    i++;
                }
            }
            return new String(newword);
        }

        /// <summary>
        /// Returns a value from minValue up to but not including maxValue, or minValue itself when
        /// the range is empty or reversed.
        /// </summary>
        private static int NextInt(RandomNumberGenerator rng, int minValue, int maxValue)
        {
            if (maxValue <= minValue) return minValue;
            uint range = (uint)(maxValue - minValue);
            // Rejection sampling: limit is the largest multiple of range that fits in a uint, so
            // the modulo below does not favour low values. For a range of 9, uint.MaxValue % 9 is
            // 3, limit is 4294967292, and the four draws at or above it are retried.
            uint limit = uint.MaxValue - (uint.MaxValue % range);
            byte[] buffer = new byte[4];
            uint value;
            do
            {
                rng.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(minValue + (value % range));
        }

        /// <summary>
        /// Generates a new CAPTCHA image.
        /// </summary>
        private Image GetNewCaptchaImage(string text, Font font, Color textColor,
                                                Color backColor, double Distortion = DefaultImageDistortion)
        {
            Size size = new Size();
            // A throwaway 1x1 bitmap supplies a Graphics object just to measure the text, so the
            // working bitmap fits the text exactly.
            using (Image tmpImage = new Bitmap(1, 1))
            {
                using (Graphics graphics = Graphics.FromImage(tmpImage))
                {
                    size = Size.Ceiling(graphics.MeasureString(text, font));
                }
            }
            var image = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(backColor);
                using (Brush brush = new SolidBrush(textColor))
                {
                    graphics.DrawString(text, font, brush, 0, 0);
                }
            }

            // The untouched clone is the read source; reading from image while writing to it would
            // feed already shifted pixels back in.
            using (Bitmap newBitmap = image.Clone() as Bitmap)
            {
                for (int y = 0; y < size.Height; y++)
                {
                    for (int x = 0; x < size.Width; x++)
                    {
                        // Each pixel is pulled from a point offset by a wave with a period of 128
                        // px and amplitude Distortion. At y = 32 and Distortion 8, sin(pi/2) is 1,
                        // so newX is x + 8.
                        int newX = (int)(x + (Distortion * Math.Sin(Math.PI * y / 64.0)));
                        int newY = (int)(y + (Distortion * Math.Cos(Math.PI * x / 64.0)));

                        // Source points that fall outside the bitmap are read from column or row 0
                        // instead of being skipped.
                        if (newX < 0 || newX >= size.Width) newX = 0;
                        if (newY < 0 || newY >= size.Height) newY = 0;

                        image.SetPixel(x, y, newBitmap.GetPixel(newX, newY));
                    }
                }
            }
            // Scaled to ImageSize whatever the measured text size, so the text may be stretched or
            // squeezed.
            return new Bitmap(image, ImageSize);   // returns image
        }
        /// <summary>
        /// Character classes GetCaptchaString draws from; the default selection is Numeric and
        /// LowerCase.
        /// </summary>
        public enum CharacterOptions
        {
            Numeric,
            UpperCase,
            LowerCase,
            SpecialCharacters
        }
        #endregion
    }
}
