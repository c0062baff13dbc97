/*
 * On Start, hands every transform in trans_ to bubblingEmitter_.Enqueue, in array order.
 */
using UnityEngine;

public class TestBubbling : MonoBehaviour {

    public Transform[] trans_;

    public BubblingEmitter bubblingEmitter_;
    
    
    // Use this for initialization
	void Start () {
        for (int i = 0; i < trans_.Length; ++i)
        {
            bubblingEmitter_.Enqueue(trans_[i]);
        }
	}
	
}
