/*
 * Component whose GoToLink opens the Link string with Application.OpenURL.
 */
using AC;
using UnityEngine;

public class ShareLink : MonoBehaviour
{
    public string Link;
    public bool isSteamLink;
    public void GoToLink()
    {
        Application.OpenURL(Link);
    }

    string steamAppUrlWishList = @"steam://store/STEAM_APP_ID/addToWhishList";
}
