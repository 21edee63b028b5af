/*
 * Holds the username, id and url passed back from a social login.
 */
using UnityEngine;

namespace CallaVio.UniCAE.Social {
	// 保存从OpenLoginWidget 回调函数传来信息的数据结构体
	public struct CAESocialAccount {
		
		public string username;
		public string id;
		public string url;
	}
}
