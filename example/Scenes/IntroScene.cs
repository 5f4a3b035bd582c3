using com.galdeno.santaquest.shared;
using UnityEngine;

namespace com.galdeno.santaquest.example
{
	/// <summary>
	/// The first scene: the logos fade in and out, then the games menu loads.
	/// </summary>
	public static class IntroScene
	{
		public static void Register()
		{
			Kit.AddScene("Intro", null, () =>
			{
				Kit.MainCamera(0f, 0f, 5f);
				Transform ui = Kit.UIRoot();
				UI2DSprite studioLogo = Kit.Sprite2D(ui, "Studio Logo", "studio logo");
				UI2DSprite movieLogo = Kit.Sprite2D(ui, "Movie Logo", "movie logo");
				Kit.Add<UIButton>(movieLogo.gameObject);
				GameObject intro = Kit.Obj("Intro Sequence");
				Kit.Add<AppIntroSequence>(intro, "sprites", new UI2DSprite[] { studioLogo, movieLogo });
				Kit.Add<SetOrientation>(intro, "orientation", ScreenOrientation.LandscapeRight);
				Kit.Add<SetWakeLock>(intro, "stayAwake", true);
			});
		}
	}
}
