/*
 * Shuffles list using Fischer-Yates algorithm.
 */
using System;
using System.Collections.Generic;

public static class UtilShuffle
{ 
	public static void Do<T>(List<T> list)
	{
		System.Random rng = new System.Random();
		int n = list.Count;
		while (n > 1) {
			n--;
			// k ranges from 0 to n, so an item may swap with itself; a list of three items gets
			// two swaps.
			int k = rng.Next(n + 1);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}
}
