/*
 * Handlers called by UI buttons, each forwarding to a service singleton such as Navigation,
 * SoundManager, SocialService, IncentiveService, IStore or AdScheme. Facebook actions first hide
 * the Facebook option panel. Invite and share grant their reward through
 * IncentiveService.DoCelebration only when their callback reports success. A like grants the
 * reward at once and then opens the page.
 */
using UnityEngine;
using System;
using static Notification;

public class Buttons : MonoBehaviour {

    static System.Action<bool> OnFBPost;
    static System.Action<bool> OnFBShare;
    static System.Action<bool> OnFBInvite;

    public void Achievement () {
		SocialService.ShowAchievement ();
	}

	public void Back () {
		Navigation.Instance.Back ();
	}

	public void ButtonSound () {
		SoundManager.Instance.PlaySound (SoundManager.Instance.button);
	}

	public void CancelTutorial () {
		// The gameplay flag is cleared before the gameplay level reloads, so the reloaded level
		// starts with the flag off.
		GlobalData.isInGamePlay = false;
		Navigation.Instance.LoadLevel (Navigation.LEVEL.GAMEPLAY);
	}

	public void FreeGift () {
		IncentiveService.Instance.DoCelebration ();
	}

	public void Facebook () {
		SoundManager.Instance.PlaySound (SoundManager.Instance.button);
		// Each press flips the Facebook option panel's current active state.
		IncentiveService.Instance.fbOption.SetActive (!IncentiveService.Instance.fbOption.activeSelf);
	}

	public void Help () {
		Manage.Instance.DoTutorial ();
	}

	public void Invite () {
        IncentiveService.Instance.fbOption.SetActive(false);
        // The offer is set inside the callback, so a false result grants nothing.
        SocialService.InviteOnFacebook(
            success => {
                if (success)
                {
                    IncentiveService.Instance.CURRENT_OFFER = IncentiveService.OFFERS.FACEBOOK_INVITE;
                    IncentiveService.Instance.DoCelebration(); 
                }
            }
        );
        // ClosePopUp runs as soon as InviteOnFacebook returns, without waiting for the success
        // callback.
        Notification.Notify.ClosePopUp();
	}

	public void Language () {
		Navigation.Instance.LoadLevel (Navigation.LEVEL.LANGUAGE);
	}

	public void Leaderboard () {
		SocialService.ShowLeaderBoard ();
	}

	public void Like () {
        IncentiveService.Instance.fbOption.SetActive(false);
        // Unlike Invite and ShareOnFacebook, the reward here does not depend on a callback result.
        IncentiveService.Instance.CURRENT_OFFER = IncentiveService.OFFERS.FACEBOOK_LIKE;
        IncentiveService.Instance.DoCelebration();
        Application.OpenURL(CONSTANT.FB_PAGE_LINK);
        Notification.Notify.ClosePopUp();
	}

	public void MoreGames () {
		Navigation.Instance.LoadLevel (Navigation.LEVEL.MORE);
	}

	public void PurchasePage () {
		Navigation.Instance.LoadLevel (Navigation.LEVEL.PURCHASE);
	}

	public void Play () {
		Manage.Instance.DoPlay ();
	}

	public void PlaySound () {
        // The null check lets this handler run when no IncentiveService instance exists.
        if(IncentiveService.Instance != null) 
        {
		    IncentiveService.Instance.fbOption.SetActive (false);
        }
		SoundManager.Instance.PlaySound (SoundManager.Instance.button);
	}

	public void Rate () {
		RateApp.Rate ();
	}

	public void RemoveAd () {
		IStore.Buy (".removead");
	}

	public void RestorePurchase () {
		IStore.Restore ();
	}

	public void Share () {
		// The title and body text both come from Localize.GetTextValue, keyed through
		// GetMemberName on a Messages member.
		SocialService.Instance.Share (Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.shared_title)), Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.download_this_amazing_game)));
	}

	public void ShareOnFacebook () {
        IncentiveService.Instance.fbOption.SetActive(false);
        SocialService.ShareOnFacebook(
            success => {
                if (success)
                {
                    IncentiveService.Instance.CURRENT_OFFER = IncentiveService.OFFERS.FACEBOOK_SHARE;
                    IncentiveService.Instance.DoCelebration(); 
                }
            }
        );
        Notification.Notify.ClosePopUp();
	}

	public void Stat () {
		Navigation.Instance.LoadLevel (Navigation.LEVEL.STAT);
	}

	public void ToggleSound () {
		SoundManager.Instance.ToggleSound (
			(bool isSound) => {
				// The click sound plays only when the toggle turned sound on. The sound icon is
				// switched to match the new state.
				if(isSound)
				{
					SoundManager.Instance.PlaySound (SoundManager.Instance.button);
					ContextMenu.Instance.UISound.sprite = SoundManager.Instance.soundOnSprite;
				}
				else
				{
					ContextMenu.Instance.UISound.sprite = SoundManager.Instance.soundOffSprite;	
				}
			}
		);
	}

	public void UnloackCharacter()
	{
		IncentiveService.Instance.UnlockCharacter();
	}

	public void WatchAd () {
		AdScheme.Instance.ShowVideoAd (VideoType.BONUS);
	}

}
