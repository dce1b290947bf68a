// Stand-in for the video streaming plug-in: the cameras are devices, so nothing is streamed here.
// It keeps, per target tile, the stream that the app asked for, replacing the one before.
using System.Collections.Generic;

public static class MediaStreamManager
{
    public static readonly Dictionary<syvelinIGui3dEveIPCameraProController, (string url, string imageUrl, string format, bool useTCP, int buffer)> streams =
        new Dictionary<syvelinIGui3dEveIPCameraProController, (string url, string imageUrl, string format, bool useTCP, int buffer)>();

    public static void AddStreaming(string url, string imageUrl, string format, syvelinIGui3dEveIPCameraProController target, bool useTCP, int buffer)
    {
        streams[target] = (url, imageUrl, format, useTCP, buffer);
    }
}
