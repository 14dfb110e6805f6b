/*
 * On tap, shows a video ad through VideoAdHandler and adds one coin to GameData's total in the
 * callback passed with it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GoogleMobileAds.Api;

using WelbeVel;
using WelbeVel.Common;

public class GetFreeCointButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Singleton<VideoAdHandler>.Instance.ShowAdvertisement(() => {
				Singleton<GameData>.Instance.totalCoins += 1;
			});

    }
}
