/*
 * Offers a static RequestReview method, callable without creating an instance.
 */
using UnityEngine;
 

public class NativeReviewRequest {
	public static void  RequestReview() {
    
}
}
