/*
 * Resolves an image name to a System.Drawing.Image by trying several sources in turn and
 * optionally caching the result. LoadImage checks the Chart's named images first, then a
 * case-insensitive cache, then a file path mapped through the page or current request, then an
 * embedded resource, then a web download, and finally the name as a plain file path. Failures at
 * each step are swallowed so the next source is tried, and ArgumentException is thrown only when
 * every source fails. Dispose releases every cached image, so images returned from the cache are
 * unusable afterwards.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Security.Permissions;
using Dundas.Charting.WebControl;
using System.Net;
using System.Web;

namespace ChartCommands
{
	/// <summary><para>Internal image loader class of the Chart control.</para></summary>
	internal class ImageProvider : IDisposable, IServiceProvider
	{
		/// <summary>
		/// Created lazily once a lookup gets past the chart's named images, and set back to null by
		/// Dispose.
		/// </summary>
		Hashtable imageCache;
		IServiceContainer serviceContainer;
		private ImageProvider()
		{}


		/// <summary><para>Constructor.</para></summary>
		/// <param name="container">Service container.</param>
		public ImageProvider( IServiceContainer container )
		{
			// LoadImage asks the container for the Chart, so a container is required.
			if( container == null )
			{
				throw( new ArgumentNullException( StringDecoder.Decode( "ᒲᓖᓊᓐᓎᒵᓘᓊᓍᓎᓛᒉᒖᒉᒿᓊᓕᓒᓍᒉᒼᓎᓛᓟᓒᓌᓎᒉᒬᓘᓗᓝᓊᓒᓗᓎᓛᒉᓘᓋᓓᓎᓌᓝᒉᓖᓞᓜᓝᒉᓋᓎᒉᓙᓛᓘᓟᓒᓍᓎᓍ" ) ) );
			}
			this.serviceContainer = container;
		}

		/// <summary><para>Gets a service.</para></summary>
		/// <param name="serviceType">Type of a service.</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public object GetService( Type serviceType )
		{
			// Only its own type is served; any other requested type raises ArgumentException
			// naming that type.
			if( serviceType == typeof( ImageProvider ) )
			{
				return this;
			}
			throw( new ArgumentException( 
				StringDecoder.Decode( "ᒲᓖᓊᓐᓎᒵᓘᓊᓍᓎᓛᒉᒖᒉᒲᓖᓊᓐᓎᒉᓕᓘᓊᓍᓎᓛᒉᓍᓘᒉᓗᓘᓝᒉᓙᓛᓘᓟᓒᓍᓎᒉᓜᓎᓛᓟᓒᓌᓎᒉᓘᓏᒉᓝᓢᓙᓎᒣᒉ" ) +
				serviceType.ToString() ) );
		}

		/// <summary><para>Disposes of any used resources.</para></summary>
		public void Dispose()
		{
			// A second Dispose finds the cache null and does nothing; images returned from the
			// chart's Images are never cached, so they are not disposed here.
			if( imageCache != null )
			{
				foreach( DictionaryEntry de in imageCache )
				{
					((System.Drawing.Image)de.Value).Dispose();
				}
				imageCache = null;

				GC.SuppressFinalize( this );
			}
		}

		/// <summary><para>Loads an image.</para></summary>
		/// <param name="name">Name of an image.</param>
		public Image LoadImage( string name )
		{
			return LoadImage( name, true );
		}

		/// <summary><para>Loads an image.</para></summary>
		/// <param name="name">Name of an image.</param>
		/// <param name="cache">
		///		True if the image should be cached.
		///		Caching increases performance, but consumes memory.
		///	</param>
		public Image LoadImage( string name, bool cache )
		{
			Image img = null;
			if( this.serviceContainer != null )
			{
				Dundas.Charting.WebControl.Chart ch = (Dundas.Charting.WebControl.Chart)this.serviceContainer.GetService( typeof( Dundas.Charting.WebControl.Chart ) );
				if( ch != null )
				{
					// Matching uses case-sensitive equality and returns before the cache step, so
					// the cache flag has no effect on these images.
					foreach( NamedImage ni in ch.Images )
					{
						if( ni.Name == name )
						{
							return ni.Image;
						}
					}
				}
				
			}

			if( imageCache == null )
			{
				imageCache = new System.Collections.Hashtable( new System.Collections.CaseInsensitiveHashCodeProvider(), new System.Collections.CaseInsensitiveComparer() );
			}
 
			if( imageCache.Contains( name ) )
			{
				img = (System.Drawing.Image)imageCache[ name ];
			}

			if( img == null )
			{
				try
				{
					Dundas.Charting.WebControl.Chart ch = (Dundas.Charting.WebControl.Chart) this.serviceContainer.GetService( typeof( Dundas.Charting.WebControl.Chart ) );
					// A virtual path is mapped through the chart's page when there is one,
					// otherwise through the current HTTP request; outside a request neither
					// applies.
					if( ch != null && ch.Page != null )
					{
						img = this.LoadFromFile( ch.Page.MapPath( name ) );
					}
					else if( System.Web.HttpContext.Current != null )
					{
						img = this.LoadFromFile( System.Web.HttpContext.Current.Request.MapPath( name ) );
					}
				}
				catch( System.Exception )
				{

				}
			}

			if( img == null )
			{
				try
				{
                    // The text before the match is the resource base name and the text two
                    // characters after it is the resource name; num > 0 requires a non-empty base
                    // name.
                    int num = name.IndexOf( StringDecoder.Decode( "ᒣᒣ" ) );
					if( num > 0 )
					{
						string nm = name.Substring( 0, num );
						string name2 = name.Substring( num + 2 );

						ResourceManager rm1 = new ResourceManager( nm, Assembly.GetExecutingAssembly() );
						img = (System.Drawing.Image)rm1.GetObject( name2 );                         
					}
				} 
				catch( System.Exception )
				{

				}
			}

			if( img == null )
			{
				// Reached only when the earlier steps failed; a name that is not an absolute URI
				// is combined with the directory of the chart's page URL.
				Uri uri = null;
				try
				{
					uri = new Uri( name );
				}
				catch( System.Exception )
				{

				}
				if( uri == null )
				{
					Dundas.Charting.WebControl.Chart ch = (Dundas.Charting.WebControl.Chart)this.serviceContainer.GetService( typeof( Dundas.Charting.WebControl.Chart ) );
					if( ch != null )
					{
						string url1 = ch.PageUrl;
						// For a PageUrl of a/b/page.aspx this keeps a/b/ as the base.
						int iii = url1.LastIndexOf( '/' );
						if( iii != -1 )
						{
							url1 = url1.Substring( 0, iii + 1 );
						}
						name = ch.ResolveUrl( name );
						string name2 = name;
						// Drops a decoded leading character and then one more character matching
						// either of two decoded characters, leaving a relative path to combine
						// with the base.
						if( name2.StartsWith( StringDecoder.Decode( "ᓧ" ) ) )
						{
							name2 = name2.Substring( 1 );
							if( name2.StartsWith( StringDecoder.Decode( "ᒘ" ) ) || 
								name2.StartsWith( StringDecoder.Decode( "ᓅ" ) ) )
							{
								name2 = name2.Substring( 1 );
							}
						}

						try
						{
							uri = new Uri( new Uri( url1 ), name2 );
						}
						catch( System.Exception )
						{

						}
					}
				}
				if( uri != null )
				{
					try
					{
						WebRequest req = System.Net.WebRequest.Create( uri );
						using( WebResponse resp = req.GetResponse() )
						using( System.IO.Stream rs = resp.GetResponseStream() )
						{
							// The response is copied into a memory stream that is never closed,
							// because the response stream closes when the using block ends while
							// Image.FromStream keeps reading its stream for the image's lifetime;
							// rewinding to 0 is needed before decoding.
							System.IO.MemoryStream ms = new System.IO.MemoryStream();
							byte[] buf = new byte[ 4096 ];
							int n;
							while( ( n = rs.Read( buf, 0, buf.Length ) ) > 0 )
							{
								ms.Write( buf, 0, n );
							}
							ms.Position = 0;
							img = Image.FromStream( ms );
						}
					}
					catch( System.Exception )
					{

					}
				}
			}

			if( img == null )
			{
				// At this point name may already hold the value returned by ResolveUrl in the web
				// step.
				img = this.LoadFromFile( name );
			}

			if( img == null )
			{
				throw new ArgumentException( 
					StringDecoder.Decode( "ᒲᓖᓊᓐᓎᒵᓘᓊᓍᓎᓛᒉᒖᒉᒬᓊᓗᒐᓝᒉᓕᓘᓊᓍᒉᓒᓖᓊᓐᓎᒉᓏᓛᓘᓖᒉᓝᓑᓒᓜᒉᒾᒻᒵᒣᒉ" ) + name );
			}

			// The entry is keyed by the current value of name, which the web step may have
			// replaced.
			if( cache == true )
			{
				imageCache[ name ] = img;
			}

			return img;
		}

		/// <summary>
		/// Returns null on any failure so LoadImage can fall through to its next source.
		/// </summary>
		private Image LoadFromFile( string name )
		{
			try
			{
				return Image.FromFile( name );
			}
			catch( System.Exception )
			{
				return null;
			}
			
		}
		
	}
}
