// Stand-in for UnityEngine.Networking's UnityWebRequestTexture and DownloadHandlerTexture: a real
// HTTP GET whose PNG answer becomes a blank texture of the picture's size (read from its header).
namespace UnityEngine.Networking
{
    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, null, new DownloadHandlerTexture());
        }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>The texture of a PNG answer (its width and height are the header's first fields), else null.</summary>
        public static Texture2D GetContent(UnityWebRequest www)
        {
            var d = www.downloadHandler.data;
            if (d == null || d.Length < 24 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return null;
            return new Texture2D(d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19], d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23]);
        }
    }
}
