/*
 * Transform sync in which the owning client, not the server, holds authority over movement.
 */
using Unity.Netcode.Components;

public class ClientNetworkTransform : NetworkTransform
{
    protected override bool OnIsServerAuthoritative()
    {
        return false;
    }
}
