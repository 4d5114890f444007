// Stand-in for the native DataEncrypt.dll (DESEncrypt / DESUnEncrypt of stored passwords), which can't be had here.
// The work is handed on to System.Security.Cryptography's DES: the key is the first 8 bytes of the key text,
// CBC with the key as IV and PKCS7 padding; the encrypted text is Base64.
using System;
using System.Security.Cryptography;
using System.Text;

public static class DataEncrypt
{
    private static DES CreateDES(string Key)
    {
        byte[] bKey = new byte[8];
        byte[] bText = Encoding.UTF8.GetBytes(Key);
        Array.Copy(bText, bKey, Math.Min(8, bText.Length));
        DES des = DES.Create();
        des.Key = bKey;
        des.IV = bKey;
        return des;
    }

    // 将密码加密
    public static string DESEncrypt(string Value, string Key)
    {
        byte[] bValue = Encoding.UTF8.GetBytes(Value);
        using (DES des = CreateDES(Key))
            return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(bValue, 0, bValue.Length));
    }

    // 将密码解密
    public static string DESUnEncrypt(string Value, string Key)
    {
        byte[] bValue = Convert.FromBase64String(Value);
        using (DES des = CreateDES(Key))
            return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(bValue, 0, bValue.Length));
    }
}
