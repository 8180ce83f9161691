/*
 * Shows a tutorial movie and its sound on an NGUI texture, with play and pause buttons and a
 * progress bar. It also passes button messages from the signal chain on to an injected presenter.
 * After injection it registers itself with the presenter and hands over the progress bar's width.
 * The presenter then drives it. ShowVideoPlayer must set the movie and clip before any play, pause
 * or stop call, because each of those acts on the texture's movie and the attached AudioSource
 * together.
 */
namespace Mothership
{
	using System;
	using Svelto.IoC;
	using Svelto.SignalChain;
	using UnityEngine;


	public class TutorialVideoView:MonoBehaviour,IDependencyAware,IChainListener
	{
		public MovieTexture tutorialMovieOne;
		public AudioClip tutorialMovieOneAudio;
		public UITexture videoPlayer;
		public GameObject infoGUI;
		public GameObject playerGUI;
		public GameObject playButton;
		public GameObject pauseButton;
		public UISprite progressBar;
		TutorialScreenPresenter m_TutorialPresenter;

		#region IDependencyAware implementation

		void IDependencyAware.OnDependenciesInjected ()
		{
			tutorialPresenter.SetView (this);
			// The bar's width at injection time is what the presenter receives as the video
			// length.
			tutorialPresenter.SetVideoLength (progressBar.width);
		}

		[Inject]
		TutorialScreenPresenter tutorialPresenter {
			get {
				return m_TutorialPresenter;
			}
			set {
				m_TutorialPresenter = value;
			}
		}

		#endregion

		#region IChainListener implementation

		public void Listen (object message)
		{
			if (message is ButtonType) {

				// Messages that are not a ButtonType are ignored; a matching boxed enum goes
				// through its integer value back to ButtonType.
				ButtonType buttonType = (ButtonType)(Convert.ToInt32 (message));

				tutorialPresenter.HandleButton (buttonType);

			}
		}

		#endregion

		public void Show ()
		{
			gameObject.SetActive (true);
		}

		public void Hide ()
		{
			gameObject.SetActive (false);
		}

		public void ShowVideoPlayer (MovieTexture movieTexture, AudioClip audioClip)
		{
			videoPlayer.mainTexture = movieTexture;
			videoPlayer.GetComponent<AudioSource> ().clip = audioClip;
			playerGUI.SetActive (true);
			videoPlayer.gameObject.SetActive (true);
		}

		public void HideVideoPlayer ()
		{
			playerGUI.SetActive (false);
			videoPlayer.gameObject.SetActive (false);
			infoGUI.SetActive (false);
		}

		public void PlayVideo ()
		{
			// Only the button for the opposite action stays visible, and PauseVideo mirrors this;
			// StopVideo leaves the buttons as they are.
			pauseButton.SetActive (true);
			playButton.SetActive (false);
			(videoPlayer.mainTexture as MovieTexture).Play ();
			videoPlayer.GetComponent<AudioSource> ().Play ();
		}

		public void StopVideo ()
		{
			(videoPlayer.mainTexture as MovieTexture).Stop ();
			videoPlayer.GetComponent<AudioSource> ().Stop ();
		}

		public void PauseVideo ()
		{
			playButton.SetActive (true);
			pauseButton.SetActive (false);
			(videoPlayer.mainTexture as MovieTexture).Pause ();
			videoPlayer.GetComponent<AudioSource> ().Pause ();
		}

		public void UpdateProgressBar (float width)
		{
			// The width is floored, so 123.7 becomes 123, and the current height is kept.
			progressBar.SetDimensions (Mathf.FloorToInt (width), progressBar.height);
		}

	}
}
