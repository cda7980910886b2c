// Stand-in for the maker's library Brivato.DI.Core (not to be had here): the helpers that the
// print client calls, written from its callers.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Brivato.DI.Core
{
    public static class Helper
    {
        /// <summary>
        /// Encodes a request body by the site's protocol: "1" Base64, "2" DES with the key, "3" RSA
        /// with the site's public key (an RSA key in XML form); anything else leaves it plain.
        /// </summary>
        public static string Encrypt(string text, string protocol, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            if (protocol == "1")
                return Convert.ToBase64String(data);
            if (protocol == "2")
                return Convert.ToBase64String(DesKey(key).CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            if (protocol == "3")
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(key);
                    // RSA takes one block at a time: each holds at most the key's size less the
                    // PKCS#1 padding, and every encrypted block is the key's size.
                    int block = rsa.KeySize / 8 - 11;
                    MemoryStream ms = new MemoryStream();
                    for (int i = 0; i < data.Length; i += block)
                    {
                        byte[] part = new byte[Math.Min(block, data.Length - i)];
                        Array.Copy(data, i, part, 0, part.Length);
                        byte[] enc = rsa.Encrypt(part, false);
                        ms.Write(enc, 0, enc.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            return text;
        }

        /// <summary>
        /// DES takes eight bytes: the key's UTF-8 bytes, cut or padded with zeros, as key and IV.
        /// </summary>
        public static DES DesKey(string key)
        {
            byte[] bytes = new byte[8];
            byte[] src = Encoding.UTF8.GetBytes(key ?? string.Empty);
            Array.Copy(src, bytes, Math.Min(8, src.Length));
            DES des = DES.Create();
            des.Key = bytes;
            des.IV = bytes;
            return des;
        }

        public static void ShowWarning(string text)
        {
            MessageBox.Show(text, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowInformation(string text)
        {
            MessageBox.Show(text, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowQuestion(string text)
        {
            return MessageBox.Show(text, "询问", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
    }
}
