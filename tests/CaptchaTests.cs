/*
 * Checks that Captcha draws an image of the requested size and fills CurrentValue with the chosen
 * character sets and length. It also checks that typed answers are matched with or without case.
 */
using System.Drawing;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class CaptchaTests
    {
        [Test]
        public void aCaptchaHasTheAskedSizeLengthAndCharacters()
        {
            Captcha captcha = new Captcha(new Size(200, 60));
            captcha.CharacterTypes = new[] { Captcha.CharacterOptions.UpperCase };
            captcha.Length = 8;
            captcha.Refresh();
            StringAssert.IsMatch("^[A-Z]{8}$", captcha.CurrentValue);
            Assert.AreEqual(new Size(200, 60), captcha.CurrentImage.Size);

            captcha = new Captcha(new Size(90, 30), new Font("DejaVu Sans", 20), Color.Black, Color.White, 4);
            captcha.Refresh();
            // With no character types set, the value is expected to hold digits and lowercase
            // letters, with the length of 4 taken from the constructor.
            StringAssert.IsMatch("^[0-9a-z]{4}$", captcha.CurrentValue);
            Assert.AreEqual(new Size(90, 30), captcha.CurrentImage.Size);
        }

        [Test]
        public void aTypedAnswerIsCheckedWithOrWithoutItsCase()
        {
            Captcha captcha = new Captcha();
            captcha.CharacterTypes = new[] { Captcha.CharacterOptions.LowerCase };
            captcha.Refresh();
            string answer = captcha.CurrentValue;
            Assert.IsTrue(captcha.IsValid(answer));
            Assert.IsFalse(captcha.IsValid(answer.ToUpper()));
            Assert.IsTrue(captcha.IsValid(answer.ToUpper(), false));
            captcha.Refresh();
            // Refresh draws a new value, which the old answer is expected not to match, even with
            // case ignored.
            Assert.IsFalse(captcha.IsValid(answer, false));
        }
    }
}
