namespace CallaVio.UniCAE.Archive {
	public interface CAEIPackage {
		
		/// <summary>
		/// 压缩文件夹下所有文件到指定文件
		/// </summary>
		/// <param name='_inPath'>
		/// In path.
		/// </param>
		/// <param name='_outPath'>
		/// Out path.
		/// </param>
		void Packaging( string _inPath, string _outPath );
		
		/// <summary>
		/// 解压缩一个文件到文件夹
		/// </summary>
		/// <param name='_inPath'>
		/// In path.
		/// </param>
		/// <param name='_outPath'>
		/// Out path.
		/// </param>
		void Unpackaging( string _inPath, string _outPath );
		
		/// <summary>
		/// 解压缩文件并返回二进制流
		/// </summary>
		/// <param name='_inPath'>
		/// In path.
		/// </param>
		byte[] Unpackaging( string _inPath );
		
		/// <summary>
		/// This overload takes bytes already in memory instead of a file path.
		/// </summary>
		byte[] Unpackaging( byte[] _inBytes );
	}
}
