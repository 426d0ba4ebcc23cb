/*
 * Unit-tests the MathChange helpers in-process. Gold totals are shortened to a label with a step
 * suffix, and labels are parsed back to BigInteger values.
 */
using System.Globalization;
using System.Numerics;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection do not run in parallel, which matters here because
/// CultureInfo.CurrentCulture is changed.
/// </summary>
[Collection("in-process")]
public class MathChangeTests
{
    // Leading digits plus one decimal; comparisons are strict; above 10^30 the label is capped.
    [Theory]
    [InlineData("1000", "1000")]
    [InlineData("12345", "12.3k")]
    [InlineData("1234567", "1.2m")]
    [InlineData("123456789012", "123.4b")]
    [InlineData("1234567890123", "1.2t")]
    [InlineData("12345678901234567", "12.3aa")]
    [InlineData("1234567890123456789", "1.2ab")]
    [InlineData("123456789012345678901234", "123.4ac")]
    [InlineData("1234567890123456789012345", "1.2ad")]
    [InlineData("123456789012345678901234567890", "123.4ae")]
    [InlineData("1000000000000000000000000000001", "999.9ae")]
    public void GoldLabelTakesTheSuffixOfItsStep(string total, string label)
    {
        // Example: 1234567 has seven digits, which puts it in the m step, where it keeps 1.2.
        Assert.Equal(label, MathChange.OnChangeGlodNumber(total));
    }

    [Theory]
    [InlineData("20", 20L)]
    [InlineData("5K", 5000L)]
    [InlineData("30.3M", 30300000L)]
    [InlineData("8.1K", 8100L)]
    [InlineData("2B", 2000000000L)]
    [InlineData("1.5AA", 1500000000000L)]
    public void LabelParsesBackToItsNumber(string label, long number)
    {
        Assert.Equal(new BigInteger(number), label.GetChangeNumber());
    }

    // A device whose locale writes decimals with a comma reads the labels the same.
    [Fact]
    public void DecimalLabelIgnoresTheLocale()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so a parse bound to the current culture
        // would misread 30.3.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(new BigInteger(30300000), "30.3M".GetChangeNumber());
        }
        finally
        {
            // Restoring the culture in finally keeps it from reaching other tests on the same
            // thread.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
