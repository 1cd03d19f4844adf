/*
 * Every frame, in edit mode as well as play mode, shows a red warning in Description while
 * PhotonServerSettings has no Chat AppId, and clears the text once one is set. Nothing happens
 * without a Description.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;

namespace Photon.Chat.Demo
{
    [ExecuteInEditMode]
    public class ChatAppIdCheckerUI : MonoBehaviour
    {
        public Text Description;
        public void Update()
        {
            if (string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat))
            {
                if (this.Description != null)
                {
                    this.Description.text =
                        "<Color=Red>WARNING:</Color>"
                        + "\nPlease setup a Chat AppId in the PhotonServerSettings file.";
                }
            }
            else if (this.Description != null)
            {
                this.Description.text = string.Empty;
            }
        }
    }
}
