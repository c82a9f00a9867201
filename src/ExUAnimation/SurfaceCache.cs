/*
 * Loads bitmaps into DirectDraw surfaces for one device and hands them out by integer id.
 * InitSurfaceCache must run before Cache is used, since Cache returns null until then. Calling it
 * again replaces the instance along with every surface it held.
 */
using System;
using Microsoft.DirectX.DirectDraw;

namespace ExUAnimation
{
    /// <summary>
    /// Summary description for SurfaceCache.
    /// </summary>
    public class SurfaceCache
    {
        private static SurfaceCache _surfaceCache = null;
        private Device _device = null;
        private System.Collections.Hashtable _surfaceList = new System.Collections.Hashtable();


        //singleton implementation
        public static void InitSurfaceCache( Device device) 
        {
            _surfaceCache = new SurfaceCache( device);
        }

        public static SurfaceCache Cache
        {
            get
            {
                //don't create an instance. Use init instead
                return _surfaceCache;
            }
        }

        private SurfaceCache( Device device)
        {
            _device = device;
        }

        private class SurfaceItem
        {
            public string _bitmapFileName = null;
            public Surface _surface = null;

            public SurfaceItem( string bitmapFileName)
            {
                _bitmapFileName = bitmapFileName;
            }
        }

        public void CreateSurface(int surfaceID, string bitmapFileName)
        {
            try
            {
                SurfaceItem item = new SurfaceItem( bitmapFileName);                        
                SurfaceDescription surfaceDesc = new SurfaceDescription();                                    
                              
                // The bitmap is needed only while the surface is built from it and is disposed
                // afterwards.
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(bitmapFileName))
                {
                    item._surface = new Surface(bitmap, surfaceDesc, _device);
                }


                // A duplicate id throws here, after the surface was already created; the exception
                // is logged below and rethrown with its original stack.
                _surfaceList.Add(surfaceID, item);
            }
            catch (Exception e)
            {
                Console.WriteLine("{0} Exception caught.", e);
                throw;
            }
        }

        public Surface GetSurface(int surfaceID)
        {
            // An unknown id gives a null item, and reading its field throws
            // NullReferenceException.
            return ((SurfaceItem)_surfaceList[surfaceID])._surface;                        
        }

        public void RecreateSurfaces()
        {
        }        
    }
}
