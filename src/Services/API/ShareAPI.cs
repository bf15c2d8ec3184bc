/*
 * Shares a texture by encoding it as PNG, turning the bytes into Base64 text and passing that with
 * a title and message to a static Java method through Unity's Android bridge.
 */
using UnityEngine;
namespace Services.API
{
    public class ShareAPI
    {
        public static void ShareImage(string title, string message, Texture2D texture)
        {
            byte[] bytes = texture.EncodeToPNG();
            string base64String = System.Convert.ToBase64String(bytes);
            AndroidJavaClass nativeShareClass = new AndroidJavaClass("thecyravan.com.nativeshare.NativeShare");
            // The using block disposes the Java class wrapper, releasing its native reference
            // after the call.
            using (nativeShareClass)
            {                
                nativeShareClass.CallStatic("shareImage", title, message, base64String);
            }
        }
    }

}
