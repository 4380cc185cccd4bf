/*
 * Maps file extensions to ResourceType objects in a Hashtable. The Add overloads chain down to the
 * one that stores the type, then set the compression and local-file flags on the returned
 * instance. GetResourceType hides entries whose Visible is false.
 */
using System.Collections;

namespace Galbenia.Web.Handlers
{
    internal class ResourceTypeMap
    {
        internal ResourceType Add(string fileExt, string contentType, bool compressionEnabled)
        {
            ResourceType resourceType = Add(fileExt, contentType);
            resourceType.CompressionEnabled = compressionEnabled;
            return resourceType;
        }

        internal ResourceType Add(string fileExt, string contentType, bool compressionEnabled, bool checkLocalFile)
        {
            ResourceType resourceType = Add(fileExt, contentType, compressionEnabled);
            resourceType.CheckLocalFile = checkLocalFile;
            return resourceType;
        }

        internal ResourceType Add(string fileExt, string contentType)
        {
            return Add(fileExt, new ResourceType(contentType));
        }

        internal ResourceType Add(string fileExt, ResourceType resourceType)
        {
            // Hashtable.Add throws ArgumentException on a duplicate extension, so each extension
            // can be registered only once.
            map.Add(fileExt, resourceType);
            return resourceType;
        }

        internal ResourceType GetResourceType(string fileExt)
        {
            ResourceType resourceType = (ResourceType)map[fileExt];
            // A missing and a hidden extension both give null, which the manager turns into a 404.
            if (resourceType == null || !resourceType.Visible)
            {
                return null;
            }
            return resourceType;
        }

        private Hashtable map = new Hashtable();
    }
}
