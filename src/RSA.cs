/*
 * Static helpers that sign, verify, encrypt and decrypt byte arrays with RSA keys given as .NET
 * XML key strings. Each call builds a fresh RSACryptoServiceProvider. Signatures use an MD5 digest
 * and travel as Base64 text. PUBLICKEY holds only Modulus and Exponent parts, so it fits Verify
 * and Encrypt.
 */
using UnityEngine;

using System;
using System.Security.Cryptography;
using System.Text; public class RSA
{
    public static string PUBLICKEY = "<RSAKeyValue><Modulus>rcFH+1Ee033jYebT5aNk/xKcXJfT4cwY9ovTFk5e72HfkRzcSYRl4h8UvEcwkq9wX/Pz8WH89+qMc1UuICN2Jr0geSvd4Co9ObxOyDN9wcV/iNM3cZbWl3ML1BkXJfjFZXY+TYxUojsJ6GFXbbLy4u41qzWIGJQAXuHntQewyP45O6KyPgUcNILPxq9hs1Nrgn6FRtpNud7LR+YWj2dRU7+cNS/PA1j/0zkgQQosxks1MZZem9UvAOu1DcTx7vu5mp+SdfEm+WX+xEFDl0cIRqA1L+DeTo8GMlOLskFXxamYEu0IMR3eMUplFI5Eh1dJXbu0IW2W8DZIVYH1WxiUtQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    /// <summary>
    /// privateKey must hold the private parameters, or SignData cannot sign. The raw signature
    /// bytes come back as Base64.
    /// </summary>
    public static string Sign(byte[] data, string privateKey)
    {
        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        rsa.FromXmlString(privateKey);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] signatureBytes = rsa.SignData(data, md5);
        return Convert.ToBase64String(signatureBytes);
    }

    /// <summary>
    /// sign must be Base64 text like Sign returns; malformed text throws FormatException before any
    /// key is loaded. A mismatched signature returns false rather than throwing.
    /// </summary>
    public static bool Verify(byte[] data, string publicKey, string sign)
    {
        bool result = false; ;
        byte[] signatureBytes = Convert.FromBase64String(sign);
        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        rsa.FromXmlString(publicKey);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        result = rsa.VerifyData(data, md5, signatureBytes);
        return result;
    }
    public static byte[] Encrypt(byte[] data, string publicKey)
    {
        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        rsa.FromXmlString(publicKey);
        // false selects PKCS#1 v1.5 padding, so data may be at most the key length in bytes minus
        // 11; for a 2048-bit key that is 245 bytes.
        byte[] result = rsa.Encrypt(data, false);
        return result;
    }
    public static byte[] Decrypt(byte[] data, string privatekey)
    {

        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        rsa.FromXmlString(privatekey);
        // The padding must match Encrypt's false setting, and privatekey must be the private half
        // of the key that encrypted data.
        byte[] result = rsa.Decrypt(data, false);
        return result;
    }



}
