using UnityEngine;
using Xunit;

public class ServiceTests : Run
{
	[Fact]
	public void BgmPlaysItsIntroThenLoopsItsMainPartAndSePlaysOnce()
	{
		var intro = new AudioClip { name = "intro", length = 0.5f };
		var main = new AudioClip { name = "main" };
		var se = new AudioClip { name = "se" };
		TinyAudio.PlayBGMWithIntro(intro, main, true, true);
		TinyAudio.PlaySE(se);
		AudioSource bgm = TinyAudio.GetController(TinyAudio.Type.BGM, "BGM").GetComponent<AudioSource>();
		Assert.Same(intro, bgm.clip);

		Engine.RunFrames(40);
		Assert.Same(main, bgm.clip);
		Assert.True(bgm.isPlaying && bgm.loop);
		Assert.Contains(se, TinyAudio.GetController(TinyAudio.Type.SE, "SE").GetComponent<AudioSource>().OneShots);

		TinyAudio.StopBGM();
		Engine.RunFrames(70);
		Assert.False(bgm.isPlaying);
	}

	[Fact]
	public void LocalNotificationIsScheduledThroughThisPlatformsClass()
	{
		LocalNotificationService.SetSmallIcon("icon_notify");
		LocalNotificationService.Add(3, "Stamina", "Your stamina is full", 3600);
		TinyLocalNotification.Notification scheduled = TinyLocalNotification.Scheduled[3];
		Assert.Equal(("Stamina", "Your stamina is full", 3600, "icon_notify"), (scheduled.Title, scheduled.Body, scheduled.DelaySeconds, scheduled.SmallIcon));
	}
}
