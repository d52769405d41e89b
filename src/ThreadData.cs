/*
 * Serializable holder for start, end and i integers, filled by its constructor.
 */
using UnityEngine;

[System.Serializable]
public class ThreadData {
	  public int start;
	  public int end;
	  public int i;
	  
	  public ThreadData (int start, int end, int i) {
	    this.start = start;
	    this.end = end;
	    this.i = i;
	  }
	}
