using System.Collections;

namespace RENNOVIA.Services.CrossPromotion
{
	/// <summary>
	/// One animation of a promo icon (a clip, PromoAnimationClip, or a scenario, PromoAnimationScenario)
	/// that PromoAnimationController runs.
	/// </summary>
	public interface IPromoAnimationItem
	{
		bool isPlaying { get; }
		void SetFirstFrame();
		void Stop();
		void OnDestroy();
		IEnumerator SetFirstFrameAsync();
		IEnumerator PlayAsync();
	}
}
