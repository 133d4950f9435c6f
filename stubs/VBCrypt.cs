// Stand-in for the VBCrypt library, which can't be had here: a plain symmetric cipher of its own.
// Each byte of the UTF-8 text is XORed with the keyword's bytes, written as hex when AsHex is set
// (otherwise one character per byte). The same text and keyword always give the same result.
using System;
using System.Text;

namespace VBCrypt
{
    public class ClsCrypt
    {
        public string Keyword { get; set; } = string.Empty;
        public bool AsHex { get; set; }

        public void Encrypt(string text, ref string result)
        {
            byte[] data = Xor(Encoding.UTF8.GetBytes(text ?? string.Empty));
            var sb = new StringBuilder();
            foreach (byte b in data)
            {
                if (AsHex) sb.Append(b.ToString("X2"));
                else sb.Append((char)b);
            }
            result = sb.ToString();
        }

        public void Decrypt(string text, ref object result)
        {
            text = text ?? string.Empty;
            byte[] data = new byte[AsHex ? text.Length / 2 : text.Length];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = AsHex ? Convert.ToByte(text.Substring(i * 2, 2), 16) : (byte)text[i];
            }
            result = Encoding.UTF8.GetString(Xor(data));
        }

        private byte[] Xor(byte[] data)
        {
            byte[] key = Encoding.UTF8.GetBytes(Keyword ?? string.Empty);
            for (int i = 0; key.Length > 0 && i < data.Length; i++)
            {
                data[i] ^= key[i % key.Length];
            }
            return data;
        }
    }
}
