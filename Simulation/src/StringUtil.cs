/*
 * String extension helpers: DES encryption to Base64 and back, lowercase hex digests with MD5 and
 * SHA-256, matching a string against several substrings, and joining a list with a separator.
 * Encrypt and Decrypt share the same static key and IV arrays, so Decrypt recovers text produced
 * by Encrypt.
 */
#region

using System;
using System.Security.Cryptography;
using System.Text;
using Svelto.DataStructures;

#endregion

public static class StringUtil
{
    private static byte[] _deKey = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
    private static byte[] _deIV = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

    public static string Encrypt(this string source)
    {
        // Null and empty strings pass through unchanged, and Decrypt returns them as is too.
        if (source == null || source == string.Empty) return source;

        var des = DES.Create();
        var desencrypt = des.CreateEncryptor(_deKey, _deIV);
        // Text is encoded as UTF-16 (Encoding.Unicode); Decrypt decodes with the same encoding to
        // get the original string back.
        var bytes = Encoding.Unicode.GetBytes(source);
        var encrypt = desencrypt.TransformFinalBlock(bytes, 0, bytes.Length);
        return Convert.ToBase64String(encrypt);
    }

    public static string Decrypt(this string source)
    {
        if (source == null || source == string.Empty) return source;

        var des = DES.Create();
        var desdecrypt = des.CreateDecryptor(_deKey, _deIV);

        // Input that is not valid Base64 throws FormatException here, before any decryption is
        // attempted.
        var bytes = Convert.FromBase64String(source);
        var decrypt = desdecrypt.TransformFinalBlock(bytes, 0, bytes.Length);
        return Encoding.Unicode.GetString(decrypt);
    }

    public static string CalculateMD5Hash(this string input)
    {
        var md5 = MD5.Create();
        // Characters outside ASCII are replaced with '?' before hashing, so distinct non-ASCII
        // inputs can hash alike; a null input throws.
        var inputBytes = Encoding.ASCII.GetBytes(input);
        var hash = md5.ComputeHash(inputBytes);

        var sb = new StringBuilder();
        for (var i = 0; i < hash.Length; i++)
        {
            // Two lowercase hex digits per byte, so the 16-byte MD5 digest becomes a 32-character
            // string.
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }

    public static string CalculateSHA256Hash(this string input)
    {
        var sha256 = SHA256.Create();
        var inputBytes = Encoding.ASCII.GetBytes(input);
        var hash = sha256.ComputeHash(inputBytes);

        var sb = new StringBuilder();
        for (var i = 0; i < hash.Length; i++)
        {
            // The 32-byte SHA-256 digest becomes 64 lowercase hex characters.
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }

    public static bool ContainsAny(this string source, params string[] values)
    {
        // Returns true at the first value found in source; with no values given it returns false.
        foreach (var value in values)
        {
            if (source.Contains(value)) return true;
        }

        return false;
    }

    public static string EnumListToString<T>(string separator, FasterList<T > list)
    {
        var txt = new StringBuilder();
        for (var i = 0; i < list.Count; i++)
        {
            // The separator goes only between items: a list of 1, 2, 3 with ", " gives "1, 2, 3",
            // and an empty list gives an empty string.
            if (i == (list.Count - 1))
                txt.AppendFormat("{0}", list[i].ToString());
            else
                txt.AppendFormat("{0}{1}", list[i].ToString(), separator);
        }
        return txt.ToString();
    }
}
