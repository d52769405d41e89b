/*
 * Pins the results of DdFn's easing, parsing and lookup helpers with fixed inputs. It also checks
 * that ThreadDataInvoker.Adapt hands a ThreadData to its callback on a started thread.
 */
using System.Threading;
using UnityEngine;
using Xunit;

public class DdFnTests
{
	[Fact]
	public void JiggleLerpHoldsMaxThenSwingsAndSettles()
	{
		// At time 0.5 the result is the second argument, 3. With time 1.5, changing the last
		// argument from 0 to 2 moves the result from 1 to 2.
		Assert.Equal(3f, DdFn.JiggleLerp(1, 3, 2, 0.5f, 1, 2));
		Assert.Equal(1f, DdFn.JiggleLerp(1, 3, 2, 1.5f, 1, 0), 4);
		Assert.Equal(2f, DdFn.JiggleLerp(1, 3, 2, 1.5f, 1, 2), 4);
	}

	[Fact]
	public void OvershootWobblesThenLands()
	{
		Assert.Equal(2.5f + 0.75f * 2f * 0.75f, DdFn.Overshoot(0, 10, 0.25f, 2, 2), 4);
		Assert.Equal(10f, DdFn.Overshoot(0, 10, 1, 2, 2), 4);
	}

	[Fact]
	public void IntExtensionsReadTheNumberAtTheEnd()
	{
		// The last two characters are read as a number, and a non-digit tail such as "ls" gives
		// -1. GuessIntExtension reads the whole trailing digit run with leading zeros dropped
		// ("0103" gives 103), gives -1 with no digits, and gives 0 for an empty string.
		Assert.Equal(12, DdFn.GetIntExtension("Level12", 2));
		Assert.Equal(-1, DdFn.GetIntExtension("Levels", 2));
		Assert.Equal(103, DdFn.GuessIntExtension("Level0103"));
		Assert.Equal(-1, DdFn.GuessIntExtension("Level"));
		Assert.Equal(0, DdFn.GuessIntExtension(""));
	}

	[Fact]
	public void ParseFloatReadsDecimalsAndLeadingZeros()
	{
		Assert.Equal(1.05f, DdFn.ParseFloat("1.05"), 5);
		Assert.Equal(0.5f, DdFn.ParseFloat(".5"), 5);
		Assert.Equal(7f, DdFn.ParseFloat("7"), 5);
		Assert.Equal(-1.5f, DdFn.ParseFloat("-1.5"), 5);
	}

	[Fact]
	public void OrdinalStringSuffixes()
	{
		// 12 takes "th" although it ends in 2, while 22 and 103 take the suffix of their last
		// digit.
		Assert.Equal("st", DdFn.OrdinalString(1));
		Assert.Equal("nd", DdFn.OrdinalString(22));
		Assert.Equal("rd", DdFn.OrdinalString(103));
		Assert.Equal("th", DdFn.OrdinalString(12));
		Assert.Equal("th", DdFn.OrdinalString(4));
	}

	[Fact]
	public void FindClosestGameObjectPicksTheNearest()
	{
		Host.Reset();
		var a = new GameObject("A"); a.transform.position = new Vector3(5, 0, 0);
		var b = new GameObject("B"); b.transform.position = new Vector3(-1, 0, 1);
		// B lies about 1.41 from the origin (the square root of 2) and A lies 5 away, so B wins;
		// an empty array gives null.
		Assert.Same(b, DdFn.FindClosestGameObject(new[] { a, b }, Vector3.zero));
		Assert.Null(DdFn.FindClosestGameObject(new GameObject[0], Vector3.zero));
	}

	[Fact]
	public void ThreadDataInvokerRunsTheCallbackOnAThread()
	{
		int sum = 0;
		// ThreadData(1, 5, 0) sums i from 1 up to but not including 5, 1+2+3+4 = 10. Join makes
		// the thread finish before sum is read.
		var thread = new Thread(CompilerGenerated.ThreadDataInvoker.Adapt(data => { for (int i = data.start; i < data.end; i++) sum += i; }));
		thread.Start(new ThreadData(1, 5, 0));
		thread.Join();
		Assert.Equal(10, sum);
	}
}
