/*
 * Integer grid position with row R and column C; FastDistance returns the larger of the row and
 * column gaps.
 */
using UnityEngine;
public class Vec2{
		public int R;
		public int C;
    static int r;
    static int c;
		public Vec2(){
				R = 0;
				C = 0;
		}
		public Vec2(int r, int c){
				R = r;
				C = c;
		}
		public Vec2(Vector2 vec){
				// y maps to row and x to column; the casts truncate toward zero.
				R = (int)vec.y;
				C = (int)vec.x;
		}
		public Vec2(Vec2 vec){
				R = vec.R;
				C = vec.C;
		}
		public static int FastDistance(Vec2 v1,Vec2 v2){
			// Static scratch fields; (1,2) and (4,3) give r 3 and c 1, returning 3.
			r = Mathf.Abs (v1.R - v2.R);
			c = Mathf.Abs (v1.C - v2.C);
			if (r > c) {
					return r;
			} else {
					return c;
			}
		}
		public string Print(){
				string s = "(" + R + "," + C + ")";
				return s;
		}
}
