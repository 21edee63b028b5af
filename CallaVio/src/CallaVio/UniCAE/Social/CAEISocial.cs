/*
 * Declares social login, logout and user-info calls that name a receiver object and function, plus
 * share content added by tag and widgets to open.
 */
namespace CallaVio.UniCAE.Social {
	
	internal interface CAEISocial {
		void OpenLoginWidget( string _receiverObj, string _receiverFunction );
		void OpenAuthWidget();
		void Logout( string _receiverObj, string _receiverFunction );
		void GetUserInfo( string _receiverObj, string _receiverFunction );
		
		void AddShareContent( string _tag, string _content );
		void OpenShareWidget();
	}
}
