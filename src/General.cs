/*
 * Formats names and dates, builds the HTML heading and button strip placed around printed reports,
 * reads settings from the application configuration, and turns strings into base64 tokens and
 * back. ReportHead stamps each heading with the current date in Indian time through
 * ConvertUTCTimeToIndianTime and IndianDateFormat. The two token methods share CreateAes, so both
 * derive the same AES key from the EncryptionKey setting. A token is the base64 of a 16-byte IV
 * followed by the ciphertext, and DecryptFromBase64String reads that layout back.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Helpers the Stores pages share: text and date formats, report headings and buttons, the
/// administration department, and the keyed token StockEntry hands to the browser.
/// </summary>
public class General
{
    public static string ToProperCase(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        // Lowercasing first matters because ToTitleCase leaves all-capital words alone; "  RAM
        // kumar " becomes "Ram Kumar".
        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.Trim().ToLowerInvariant());
    }

    /// <summary>Turns the pages' d/M/yyyy or dd/MM/yyyy into the ISO yyyy-MM-dd the database keeps.</summary>
    public static string DateConversion(string date)
    {
        DateTime value;
        // Input 5/3/yyyy becomes yyyy-03-05; text that fits neither format, null included, is
        // returned unchanged.
        if (DateTime.TryParseExact((date ?? "").Trim(), new[] { "d/M/yyyy", "dd/MM/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            return value.ToString("yyyy-MM-dd");
        return date;
    }

    public static string IndianDateFormat(DateTime date)
    {
        return date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    }

    public static DateTime ConvertUTCTimeToIndianTime()
    {
        // A fixed +5:30 offset with no daylight saving; the result's Kind stays Utc.
        return DateTime.UtcNow.AddHours(5.5);
    }

    public static int GetAdminDepartmentId()
    {
        // Throws if the setting is missing or not an integer.
        return int.Parse(ConfigurationManager.AppSettings["AdminDepartmentId"]);
    }

    public static string ReportHead(string title)
    {
        return ReportHead(title, new string[0], new string[0]);
    }

    public static string ReportHead(string title, string[] headings, string[] values)
    {
        StringBuilder sb = new StringBuilder("<table width='100%' cellspacing='0' cellpadding='2' class='reportHead'>");
        sb.Append("<tr><td colspan='2' align='center' class='reportHeading'>" + title + "</td></tr>");
        // values needs at least as many items as headings, else IndexOutOfRangeException; extra
        // values are ignored.
        for (int i = 0; i < headings.Length; i++)
            sb.Append("<tr><td align='right' style='width:50%'>" + headings[i] + " :</td><td align='left'>" + values[i] + "</td></tr>");
        sb.Append("<tr><td colspan='2' align='right'>Printed on " + IndianDateFormat(ConvertUTCTimeToIndianTime()) + "</td></tr></table>");
        return sb.ToString();
    }

    /// <summary>Print, export (when asked) and close buttons under a report; their functions are in /Guru_Stores.js.</summary>
    public static string AppendUtilityButtons(bool allowExport, string onClose)
    {
        StringBuilder sb = new StringBuilder("<div id='divUtilityButtons' align='center'>");
        sb.Append("<input type='button' class='buttonStyle' value='Print' onclick='PrintReport()'/>&nbsp;");
        if (allowExport)
            sb.Append("<input type='button' class='buttonStyle' value='Export' onclick='ExportReport()'/>&nbsp;");
        // onClose sits inside a double-quoted attribute, so it must not contain double quotes.
        sb.Append("<input type='button' class='buttonStyle' value='Close' onclick=\"" + onClose + "\"/></div>");
        return sb.ToString();
    }

    public static string EncryptToBase64String(string text)
    {
        using (Aes aes = CreateAes())
        using (MemoryStream ms = new MemoryStream())
        {
            // Aes.Create gives a fresh random IV, written unencrypted ahead of the ciphertext so
            // decryption can recover it.
            ms.Write(aes.IV, 0, aes.IV.Length);
            // The CryptoStream must be disposed before ToArray so the final padded block is
            // flushed into the stream.
            using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                cs.Write(plain, 0, plain.Length);
            }
            return Convert.ToBase64String(ms.ToArray());
        }
    }

    /// <summary>The text EncryptToBase64String gave the token, or "" for a token it did not make.</summary>
    public static string DecryptFromBase64String(string token)
    {
        try
        {
            // A null token, invalid base64, data shorter than 16 bytes, or a padding error from
            // the wrong key all end in the catch and return "".
            byte[] data = Convert.FromBase64String(token);
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[16];
                Array.Copy(data, iv, 16);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
            }
        }
        catch (Exception)
        {
            return "";
        }
    }

    static Aes CreateAes()
    {
        Aes aes = Aes.Create();
        using (SHA256 sha = SHA256.Create())
            aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["EncryptionKey"]));
        return aes;
    }
}
