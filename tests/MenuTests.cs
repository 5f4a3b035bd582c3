/*
 * Runs the intro, the games menu and the menu's buttons through Play and checks what they print
 * and how the scene changes. The tests cover logo timing, fading icons, swipes, banner and
 * interstitial ads, and audio settings that a second Play reads back from the same data path. They
 * also cover sharing, rating and shaking. Time passes only through "run" lines, so each delay
 * asserted here is a lower or upper bound in game seconds.
 */
using System.IO;
using System.Linq;
using com.galdeno.santaquest.shared;
using Soomla.Store;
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
				// At one second the studio logo is shown and the movie logo is still fully
				// transparent.
				string shown = play.Do("run 1", "show");
				Assert.Contains("Studio Logo: [studio logo]\n", shown);
				Assert.Contains("Movie Logo: [movie logo] alpha 0.00\n", shown);
				// The menu has not loaded at six seconds but has by seven, and the banner appears
				// with it.
				Assert.DoesNotContain("[scene] GamesMenu", play.Do("run 5"));
				string intro = play.Do("run 1");
				Assert.Contains("[scene] GamesMenu", intro);
				Assert.Contains("[ads] banner shown", intro);

				shown = play.Do("show");
				// Icons fade with distance from the slider position; lines without an alpha suffix
				// are fully opaque, so PorridgeEating is opaque, SantaDancing partly faded and
				// TiledGame invisible.
				Assert.Contains("Title: Games\n", shown);
				Assert.Contains("PorridgeEating: [PorridgeEating icon]\n", shown);
				Assert.Contains("SantaDancing: [SantaDancing icon] alpha 0.67\n", shown);
				Assert.Contains("TiledGame: [TiledGame icon] alpha 0.00\n", shown);

				// Moving the slider to 0.5 fades PorridgeEating out and makes SledSliding fully
				// opaque.
				play.Do("slide Game Slider 0.5");
				shown = play.Do("show");
				Assert.Contains("PorridgeEating: [PorridgeEating icon] alpha 0.00\n", shown);
				Assert.Contains("SledSliding: [SledSliding icon]\n", shown);
				// The row follows the finger: a swipe right moves it right, one left moves it back.
				Transform gameList = Play.Find<Transform>("Game List");
				play.Do("swipe right");
				// Worked numbers: a swipe right raises the slider by 200/240/2 ≈ 0.417, to about
				// 0.917, and puts the list at −1500 × (0.5 − 0.417) = −125; a swipe left brings it
				// back to −750, which is −1500 × 0.5.
				Assert.Equal(0.5f + 200f / 240f / 2f, Play.Find<UISlider>("Game Slider").value, 4);
				Assert.Equal(-1500f * (0.5f - 200f / 240f / 2f), gameList.position.x, 2);
				play.Do("swipe left");
				Assert.Equal(-750f, gameList.position.x, 2);

				// Clicking a game hides the banner and shows the loading splash at once; the scene
				// itself loads within one second.
				string clicked = play.Do("click ReindeerRiding");
				Assert.Contains("[ads] banner hidden", clicked);
				Assert.True(Play.Find<UI2DSprite>("Loading Splash").gameObject.activeSelf);
				Assert.Contains("[scene] ReindeerRiding", play.Do("run 1"));
				Assert.Contains("[scene] GamesMenu", play.Do("key Escape", "click Pause", "click Back", "run 1"));
			}
			// A second Play starts on the menu, where Escape quits the app and sets Player.quit.
			using (Play play = new Play("GamesMenu"))
			{
				Assert.Contains("[app] quit", play.Do("key Escape"));
				Assert.True(Player.quit);
			}
		}
	
		[Fact]
		public void BannerShowsOnMenusAndHidesInGamesAndAGameButtonShowsAnInterstitial()
		{
			using (Play play = new Play("Intro"))
			{
				Assert.Contains("[ads] banner shown", play.Do("run 7"));
				string loaded = play.Do("click TiledGame", "run 1");
				// The whole sequence must appear in this order: the interstitial is shown, closed
				// and loaded again before the banner is hidden.
				Assert.Contains("[scene] TiledGame\n[ads] interstitial shown\n[ads] interstitial closed\n[ads] interstitial loaded\n[ads] banner hidden\n", loaded);
				loaded = play.Do("click Pause", "click Back", "run 1");
				Assert.Contains("[scene] GamesMenu", loaded);
				Assert.DoesNotContain("interstitial", loaded);
				// Returning to the menu shows no interstitial, and the banner is the last thing
				// printed.
				Assert.EndsWith("[ads] banner shown\n", loaded);
			}
		}

		[Fact]
		public void AudioSettingsReachEveryRegisteredSourceAndHoldAfterARestart()
		{
			// The data path is kept so the second Play reads the settings that the first one
			// saved.
			string dataPath;
			using (Play play = new Play("GamesMenu"))
			{
				dataPath = play.DataPath;
				AudioSource music = Play.Find<AudioSource>("Menu Music");
				AudioSource bells = Play.Find<AudioSource>("Bells");
				Assert.Equal(0.2f, music.volume, 4);
				Assert.Equal(0.4f, bells.volume, 4);

				// Worked numbers: a slider value of 0.456 scales the Bells base volume of 0.4 to
				// 0.1824, and the label reads 45, so the percent is cut off rather than rounded.
				string shown = play.Do("click Music Mute", "slide Sound Effect Volume 0.456", "show");
				Assert.Contains("Music Mute: [music off]\n", shown);
				Assert.Contains("Sound Effect Volume Percent: 45\n", shown);
				// Music Mute mutes only the music source, not the sound effects.
				Assert.True(music.mute);
				Assert.False(bells.mute);
				Assert.Equal(0.456f * 0.4f, bells.volume, 4);

				Assert.Contains("Master Audio: [sound off]\n", play.Do("click Master Audio", "show"));
				// Master Audio silences everything through AudioListener.volume.
				Assert.Equal(0f, AudioListener.volume);
			}
			using (Play play = new Play("GamesMenu", dataPath))
			{
				// After 0.1 seconds the restarted menu has restored all three settings to the
				// labels and the sources.
				string shown = play.Do("run 0.1", "show");
				Assert.Contains("Master Audio: [sound off]\n", shown);
				Assert.Contains("Music Mute: [music off]\n", shown);
				Assert.Contains("Sound Effect Volume Percent: 45\n", shown);
				Assert.True(Play.Find<AudioSource>("Menu Music").mute);
				Assert.Equal(0.456f * 0.4f, Play.Find<AudioSource>("Bells").volume, 4);
				play.Do("click Master Audio");
				Assert.Equal(1f, AudioListener.volume);

				// Sounds inside prefabs follow the settings in every clone.
				play.Do("click Sound Effect Mute");
				// Each of the three games must print its effect sound marked as muted.
				Assert.Contains("[audio] catch (muted)", play.Do("click PresentStacking", "run 1", "tap 10 10", "run 20"));
				Assert.Contains("[audio] normal hit (muted)", play.Do("key Escape", "click Back", "run 1", "click TiledGame", "run 9"));
				Assert.Contains(" caught (muted)\n", play.Do("key Escape", "click Back", "run 1", "click ReindeerRiding", "run 1", "tap 10 10",
					"run 6", "tilt -0.1", "run 1.5", "tilt 0", "run 3"));
			}
		}

		[Fact]
		public void ShareWritesAPngAndHandsItToTheAndroidChooserWhileIosButtonsOnlyClick()
		{
			using (Play play = new Play("GamesMenu"))
			{
				string shared = play.Do("click Share Android");
				// The PNG is written into the run's data path, and its first eight bytes must be
				// the standard PNG signature.
				string image = Path.Combine(play.DataPath, "SantaQuestWinterGames.png");
				byte[] png = File.ReadAllBytes(image);
				Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
				// The printed Java calls show the image being inserted into the media store with
				// its path and MIME type; Single then requires exactly one startActivity line,
				// which must carry a chooser around a SEND intent with subject and text extras.
				Assert.Contains(".insert(android.provider.MediaStore$Images$Media.EXTERNAL_CONTENT_URI, android.content.ContentValues(){put(\"_data\", \"" + image + "\"); put(\"mime_type\", \"image/png\")})", shared);
				string chooser = shared.Split('\n').Single(line => line.Contains(".startActivity("));
				Assert.Contains("android.content.Intent.createChooser(android.content.Intent(\"android.intent.action.SEND\"){setType(\"image/png\")", chooser);
				Assert.Contains("putExtra(\"android.intent.extra.SUBJECT\", \"", chooser);
				Assert.Contains("putExtra(\"android.intent.extra.TEXT\", \"", chooser);
				Assert.EndsWith(", \"Share photo via\"))", chooser);

				// The mail, Twitter and Facebook buttons only play their click.
				Assert.Equal("[audio] click\n[audio] click\n[audio] click\n", play.Do("click Share Mail", "click Share Twitter", "click Share Facebook"));
			}
		}

		[Fact]
		public void RateOpensTheMarketAfterTheClickAndTheLinkOpensItsUrl()
		{
			using (Play play = new Play("GamesMenu"))
			{
				Assert.Equal("[audio] click\n", play.Do("click Rate"));
				// Rate opens the market half a second after its click, while the movie link opens
				// at once.
				Assert.Equal("[app] open market://details?id=com.santaquest.santaquest\n", play.Do("run 0.5"));
				Assert.Equal("[app] open http://www.movie.example/santa.html\n", play.Do("click Movie Site"));
			}
		}

		[Fact]
		public void ShakingRingsBellsAndLetsItSnowOnlyWhenOwnedAndStopsWithTheShaking()
		{
			using (Play play = new Play("GamesMenu"))
			{
				ParticleSystem snow = Play.Find<ParticleSystem>("Snow");
				AudioSource bells = Play.Find<AudioSource>("Bells");
				// Shaking without owning the items rings no bells and starts no snow.
				Assert.DoesNotContain("jingle bells", play.Do("shake", "run 0.2"));
				Assert.False(snow.isPlaying);

				// Test code alone plays a market that was paid for both items.
				StoreInventory.GiveItem(SantaQuestStoreAssets.JINGLE_BELLS.ItemId, 1);
				StoreInventory.GiveItem(SantaQuestStoreAssets.SNOW_GLOBE.ItemId, 1);
				Assert.Contains("[audio] jingle bells", play.Do("shake"));
				Assert.True(bells.isPlaying);
				Assert.True(snow.isPlaying);
				// Both effects stop within a second once the shaking ends.
				play.Do("run 1");
				Assert.False(bells.isPlaying);
				Assert.False(snow.isPlaying);
			}
		}
	}
}
