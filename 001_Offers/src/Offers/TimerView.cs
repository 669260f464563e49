/*
 * Shows a TimeOffer countdown on a button placed over the buy-coins button. Show activates the
 * view and starts a coroutine that refreshes the label each second. The coroutine also starts the
 * animation so that it ends when the time runs out, and at zero it hides the view and raises
 * TimerFinished. A click hides the view and raises ButtonClick.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Offers
{
	public class TimerView : MonoBehaviour
	{
		[SerializeField]
    	protected Animation animationComponent;
    	[SerializeField]
    	protected UIButton timerButton;
    	[SerializeField]
    	protected UILabel timerLabel;
    	[SerializeField]
    	protected GameObject timerView;
    	private TimeOffer timeOffer;

		public event Action ButtonClick;
		public event Action TimerFinished;

	    public bool IsShown { get; private set; }

		protected void Start()
		{
			EventDelegate.Set(timerButton.onClick, TimerButton_Click);
		}

		public void Hide()
		{    
            animationComponent.Stop();
            this.gameObject.SetActive(false);
			
			IsShown = false;
            
            // Stopping the coroutines here means a hidden view neither updates its label nor
            // raises TimerFinished.
            StopAllCoroutines();
		}

		public void Show(TimeOffer currentTimeOffer)
		{
            SetPosition();

            this.gameObject.SetActive(true);

            IsShown = true;
			this.timeOffer = currentTimeOffer;

			// Samples frame 0 so the view starts from the clip's first pose whatever an earlier
			// Show left.
			animationComponent.clip.SampleAnimation(animationComponent.gameObject, 0);
            StartCoroutine(UpdateTimerLabel());
        }

		protected void OnButtonClick()
		{
        	if (ButtonClick != null) {
				ButtonClick();
          	}
		}

		protected void OnTimerFinished()
		{
        	if (TimerFinished != null) {
            	TimerFinished();
            }
		}

		private void SetPosition()
		{
			BuyCoinsController buyCoinsPanel = BuyCoinsController.Instance;

		    if (buyCoinsPanel != null) {
		        this.transform.position = buyCoinsPanel.buyCoinsButton.transform.position;
		    }
        }

	    private void TimerButton_Click()
		{
        	Hide();

			OnButtonClick();
		}

		private IEnumerator UpdateTimerLabel()
		{
        	int timeLeft = timeOffer.TimeLeft;
        	bool played = false;
        	AnimationClip clip = animationComponent.clip;

        	while (timeLeft > 0) {
				// Starts the clip part-way so that it ends with the countdown. Example: a 5 s clip
				// with 3 s left starts at time 2.
				if (!played && timeLeft <= clip.length) {
					played = true;

					animationComponent[clip.name].time = clip.length - timeLeft;
	            	animationComponent.Play();
	            }

				timerLabel.text = timeOffer.TimeLeftString();
	
	            yield return new WaitForSeconds(1.0f);

	            // TimeLeft is read again from the clock after each wait, so a late wait skips
	            // seconds instead of drifting.
	            timeLeft = timeOffer.TimeLeft;
			}

			Hide();
			OnTimerFinished();
        }
	}
}
