/*
 * Implements the event factory interface by forwarding each file, album and conversion
 * notification to the matching static raise method on IVDataFactory, with the event arguments
 * passed through unchanged. It holds no state, so every instance behaves the same.
 */
using ImageStoreNET.CMS;
using ImageStoreNET.CMS.Data;
using ImageStoreNET.Developer;

namespace QuasaRo.EPiServer5
{
	public class EventFactoryImpl : IIVEventFactory
	{
		public void DeleteFile( IVDataEventArgs eventArgs )
		{
			IVDataFactory.OnDeleteFileEvent( eventArgs );
		}
		
		public void UploadFile( IVDataEventArgs eventArgs )
		{
			IVDataFactory.OnUploadFileEvent( eventArgs );
		}

		public void BeforeAddFile( IVDataEventArgs eventArgs )
		{
			IVDataFactory.OnBeforeAddFileEvent( eventArgs );
		}

		public void AfterAddFile( IVDataEventArgs eventArgs )
		{
			IVDataFactory.OnAfterAddFileEvent( eventArgs );
		}

		public void BeforeUpdateFile( IVDataEventArgs eventArgs )
		{
			IVDataFactory.OnBeforeUpdateFileEvent( eventArgs );
		}
		
		public void AfterUpdateFile( IVDataEventArgs eventArgs )
		{
			IVDataFactory.OnAfterUpdateFileEvent( eventArgs );
		}

		public void DelteAlbum( IVDataEventArgs eventArgs )
		{
			IVDataFactory.OnDeleteAlbumEvent( eventArgs );
		}

		public void NewAlbum( IVDataEventArgs eventArgs )
		{
			IVDataFactory.OnNewAlbumEvent( eventArgs );
		}

		public void UpdateAlbum( IVDataEventArgs eventArgs )
		{
			IVDataFactory.OnUpdateAlbumEvent( eventArgs );
		}

		public void BeforeInsertFile( IVDataEventArgs eventArgs )
		{
			IVDataFactory.OnBeforeInsertFile( eventArgs );
		}

		
		/// <summary>
		/// The conversion hooks take their own argument types and forward them in the same way.
		/// </summary>
		public void BeforeConversion(IVBeforeConversionEventArgs args)
		{
			IVDataFactory.OnBeforeConversion(args);
		}


		public void AfterConversion(IVAfterConversionEventArgs args)
		{
			IVDataFactory.OnAfterConversion(args);
		}
	}
}
