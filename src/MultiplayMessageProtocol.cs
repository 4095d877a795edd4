using System;

public class MultiplayMessageProtocol {

	/// <summary>
	/// One multiplayer message: a single body, serialized with BinarySerializer.
	/// </summary>
	[Serializable]
	public class DataFormat {
		public IMultiplayMessageBodyType body;

		public DataFormat(IMultiplayMessageBodyType body) {
			this.body = body;
		}
	}
}
