/*
 * Adds an extension that swaps two list elements in place, by index.
 */
using System.Collections.Generic;

public static class ListMethods {
	public static void Swap<T>(this List<T> list, int index1, int index2){
		T temp = list [index1];
		list [index1] = list [index2];
		list [index2] = temp;
	}
}
