using System.Linq;
using GmMath;
using UnityEngine;
using Xunit;

public class StartTests : Run
{
	[Fact]
	public void StartupMakesTheCommonObjectOnceAndKeepsItAcrossSceneLoads()
	{
		GameHost.Boot();
		Engine.Frame();
		Assert.Contains(Debug.Lines, l => l.StartsWith("StartUp Awake! : "));
		GameObject common = GameObject.Find("CommonObject");
		Assert.NotNull(common);
		Assert.Null(Object.FindObjectOfType<Startup>());

		Application.LoadLevel(GameHost.FirstScene);
		Engine.RunFrames(2);
		Assert.Same(common, GameObject.Find("CommonObject"));
		Assert.Single(Engine.Roots(), g => g.name == "CommonObject");
	}

	[Fact]
	public void SplinePassesThroughItsNodesAndKeepsStraightLinesStraight()
	{
		var spline = new MathSpline();
		spline.SettingSpline(4, new double[] { 0, 1, 2, 3 }, new double[] { 0, 2, 1, 3 });
		Assert.Equal(2.0, spline.GetValue(1.0), 6);
		Assert.Equal(1.0, spline.GetValue(2.0), 6);

		var line = new MathSpline();
		line.SettingSpline(5, new double[] { 0, 1, 2, 3, 4 }, new double[] { 0, 2, 4, 6, 8 });
		Assert.Equal(5.0, line.GetValue(2.5), 6);
	}
}
