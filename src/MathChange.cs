/*
 * Converts between large gold amounts and short display strings. OnChangeGlodNumber turns a string
 * of decimal digits into a value with one decimal place plus a unit suffix. GetChangeNumber goes
 * the other way: it reads digits, an optional decimal point and upper-case unit letters, then
 * multiplies them out into a BigInteger. SubstringCount is the helper that both the decimal check
 * and the letter lookup rely on.
 */
using System;
using System.Globalization;
using System.Numerics;
using System.Text.RegularExpressions;
using UnityEngine;

public static class MathChange
{
    public static string OnChangeGlodNumber(string strTotal)//字符串大数，转换成显示的文字
    {
        // BigInteger.Parse throws on non-numeric text, so callers must pass plain digits, such as
        // the stored gold total.
        BigInteger _showGold = BigInteger.Parse(strTotal);
        if (_showGold < 0)
        {
            Debug.Log(strTotal + "<color=red>=====金币单次为  总数==================</color>" + _showGold);
        }
        // Thresholds are tested from largest to smallest with a strict >, so a value exactly on a
        // boundary drops to the next smaller unit; 1000 itself is returned as "1000".
        if (_showGold > BigInteger.Parse("1000000000000000000000000000000"))
        {
            // Anything above the largest threshold is shown as this fixed text.
            return "999.9ae";
        }
        if (_showGold > BigInteger.Parse("1000000000000000000000000000"))
        {
            int place = _showGold.ToString().Length - (("1000000000000000000000000000".ToString()).Length - 1);
            return _showGold.ToString().Insert(place, ".").Substring(0, place + 2) + "ae";
        }

        if (_showGold > BigInteger.Parse("1000000000000000000000000"))
        {
            int place = _showGold.ToString().Length - (("1000000000000000000000000".Length) - 1);
            return _showGold.ToString().Insert(place, ".").Substring(0, place + 2) + "ad";
        }
        if (_showGold > BigInteger.Parse("1000000000000000000000"))
        {
            int place = _showGold.ToString().Length - (("1000000000000000000000".Length) - 1);
            return _showGold.ToString().Insert(place, ".").Substring(0, place + 2) + "ac";
        }

        if (_showGold > 1000000000000000000)
        {
            int place = _showGold.ToString().Length - ((1000000000000000000.ToString()).Length-1);
            return _showGold.ToString().Insert(place, ".").Substring(0, place + 2) + "ab";
        }

        if (_showGold > 1000000000000000)
        {
            int place = _showGold.ToString().Length - ((1000000000000000.ToString()).Length-1);
            return _showGold.ToString().Insert(place, ".").Substring(0, place + 2)+"aa";
        }

        if (_showGold > 1000000000000)
        {
            int place = _showGold.ToString().Length - ((1000000000000.ToString()).Length-1);
            return _showGold.ToString().Insert(place, ".").Substring(0, place + 2)+"t";
        }

        if (_showGold > 1000000000)
        {
            int place = _showGold.ToString().Length - ((1000000000.ToString()).Length - 1);
            return _showGold.ToString().Insert(place, ".").Substring(0, place + 2) + "b";
        }

        if (_showGold > 1000000)
        {
            // place is the number of digits left of the unit. For 1234567: 7 - (7 - 1) = 1, so
            // "1.234567" is cut to "1.2" and shown as "1.2m"; later digits are truncated, not
            // rounded.
            int place = _showGold.ToString().Length - ((1000000.ToString()).Length-1);
            return _showGold.ToString().Insert(place, ".").Substring(0, place + 2)+"m";
        }

        if (_showGold > 1000)
        {
            int place = _showGold.ToString().Length - ((1000.ToString()).Length-1);
            return _showGold.ToString().Insert(place, ".").Substring(0, place + 2) + "k";
        }

        return _showGold.ToString();
    }
    public static BigInteger GetChangeNumber(this string strgold)//获取换算数值
    {
        if (SubstringCount(strgold, ".")>0)
        {
            // Example: "30.3M" gives 30300 from GetHaveDecimal and 1000000 from LetterToNumber, so
            // 30300 * 1000000 / 1000 = 30300000; the division undoes the 1000 scaling.
            BigInteger _giveMsg = GetHaveDecimal(strgold) * LetterToNumber(strgold)/1000;
            Debug.Log(strgold + "  =  " + _giveMsg);
            return _giveMsg;
        }
        else
        {
            // Example: "5K" gives 5 * 1000 = 5000; a string with no unit letters is multiplied by
            // 1.
            return GetNotDecimal(strgold) * LetterToNumber(strgold);
        }
    }

    /// <summary>
    /// 计算字符串中子串出现的次数
    /// </summary>
    /// <param name="str">原始字符串</param>
    /// <param name="substring">要检索的子串</param>
    /// <returns></returns>
    public static int SubstringCount(this string str, string substring)//=>含有几个指定字符
    {
        if (str.Contains(substring))
        {
            string strReplaced = str.Replace(substring, "");
            // Removes every occurrence and divides the lost length by the substring length; for
            // example "1.2.3" with "." loses 2 characters, giving 2.
            return (str.Length - strReplaced.Length) / substring.Length;
        }
        return 0;
    }
    /// <summary>
    /// 含有小数点才计算
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private static int GetHaveDecimal(string str)//含有小数点，乘1000
    {
        // Keeps only digits and dots, then scales by 1000 so that up to three decimals survive the
        // int cast; any further decimals are dropped.
        str = Regex.Replace(str, @"[^\d.\d]", "");//只保留指定的数字和小数点
        Regex.IsMatch(str, @"^[+-]?\d*[.]?\d*$");//是否为数字
        // Read as a decimal with '.' as the separator whatever the locale, so three decimals are
        // kept exactly.
        return (int)(decimal.Parse(str, CultureInfo.InvariantCulture) * 1000);//单位*1000确定使用范围，最低单位是百
    }
    private static int GetNotDecimal(string str)//不含小数，获取数字
    {
        return int.Parse(Regex.Replace(str, @"[^0-9]+", ""));
    }
    private static BigInteger LetterToNumber(string str)//如30.3M
    {

        // Each letter count becomes a multiplier and an absent letter becomes 1, so only the units
        // present scale the result; letters are matched in upper case only.
        BigInteger _kTonumber = SubstringCount(str, "K") * 1000;
        BigInteger _mTonumber = SubstringCount(str, "M") * 1000000;
        BigInteger _bTonumber = SubstringCount(str, "B") * 1000000000;
        BigInteger _aaTonumber = SubstringCount(str, "AA") * 1000000000000;

        _kTonumber = _kTonumber == 0 ? 1 : _kTonumber;
        _mTonumber = _mTonumber == 0 ? 1 : _mTonumber;
        _bTonumber = _bTonumber == 0 ? 1 : _bTonumber;
        _aaTonumber = _aaTonumber == 0 ? 1 : _aaTonumber;

        return _kTonumber * _mTonumber * _bTonumber * _aaTonumber;
    }
}
