/*
 * Interface with a single callback method, closedCallBack, which implementers provide to react to
 * a close.
 */
using UnityEngine;

public interface GoogleCallBack {
	void closedCallBack();
}
