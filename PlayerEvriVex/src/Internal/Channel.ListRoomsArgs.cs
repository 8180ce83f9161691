/*
 * Holds the arguments for listing rooms as plain get/set properties over private fields, with no
 * checks: a null type or criteria list and any limit or offset, including zero or negative values,
 * are stored exactly as given.
 */
using System.Collections.Generic;

namespace PlayerEvriVex.Internal {

	public abstract partial class Channel {

		public partial class ListRoomsArgs {
			private object cachedSizeId;
			private int cachedSize;
			private string _RoomType;
			private List<KeyValue> _SearchCriteria;
			private int _ResultLimit;
			private int _ResultOffset;
			private bool onlyDevRooms;

			public string RoomType {
				get { return _RoomType; }
				set { _RoomType = value; }
			}

			public List<KeyValue> SearchCriteria {
				get { return _SearchCriteria; }
				set { _SearchCriteria = value; }
			}

			public int ResultLimit {
				get { return _ResultLimit; }
				set { _ResultLimit = value; }
			}

			public int ResultOffset {
				get { return _ResultOffset; }
				set { _ResultOffset = value; }
			}
		}

	}

}
