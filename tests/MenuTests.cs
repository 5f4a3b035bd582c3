using com.galdeno.santaquest.shared;
using UnityEngine;
using Xunit;

namespace com.galdeno.santaquest.tests
{
	public sealed class MenuTests
	{
		[Fact]
		public void IntroFadesItsLogosThenTheMenuLoadsGamesAndQuitsOnBack()
		{
			using (Play play = new Play())
			{
				string shown = play.Do("run 1", "show");
				Assert.Contains("Studio Logo: [studio logo]\n", shown);
				Assert.Contains("Movie Logo: [movie logo] alpha 0.00\n", shown);
				Assert.DoesNotContain("[scene] GamesMenu", play.Do("run 5"));
				string intro = play.Do("run 1");
				Assert.Contains("[scene] GamesMenu", intro);
				Assert.Contains("[ads] banner shown", intro);

				shown = play.Do("show");
				Assert.Contains("Title: Games\n", shown);
				Assert.Contains("PorridgeEating: [PorridgeEating icon]\n", shown);
				Assert.Contains("SantaDancing: [SantaDancing icon] alpha 0.67\n", shown);
				Assert.Contains("TiledGame: [TiledGame icon] alpha 0.00\n", shown);

				play.Do("slide Game Slider 0.5");
				shown = play.Do("show");
				Assert.Contains("PorridgeEating: [PorridgeEating icon] alpha 0.00\n", shown);
				Assert.Contains("SledSliding: [SledSliding icon]\n", shown);
				play.Do("swipe right");
				Assert.Equal(0.5f - 200f / 240f / 2f, Play.Find<UISlider>("Game Slider").value, 4);

				string clicked = play.Do("click SledSliding");
				Assert.Contains("[ads] banner hidden", clicked);
				Assert.True(Play.Find<UI2DSprite>("Loading Splash").gameObject.activeSelf);
				Assert.Contains("SledSliding", play.Do("run 1"));
				Assert.True(SceneLoader.ShowInterstitialAd);
			}
			using (Play play = new Play("GamesMenu"))
			{
				Assert.Contains("[app] quit", play.Do("key Escape"));
				Assert.True(Player.quit);
			}
		}
	}
}
