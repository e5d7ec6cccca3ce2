/*
 * Converts XML text into the immutable LocalConfig, RemoteConfig and MediaElement objects. Both
 * parse methods go through GetRootElement, which reads the string with an XmlReader that prohibits
 * DTDs and has no resolver. ParseLocalConfig reads two children of the root element.
 * ParseRemoteConfig walks every mediaElement child, skips entries advertising the current
 * application, and picks each entry's link for PlatformId, falling back to a link marked default.
 * PlatformId is computed once and then cached in a static field.
 */
using System;
using System.Xml;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;

using System.Linq;
using UnityEngine;

namespace HHConfig
{
    public static class ConfigParser
    {
        public static string PlatformId
        {
            get
            {
                // The value is cached on first read. GetPlatformId returns a constant, so every
                // read gives the same id.
                if (string.IsNullOrEmpty(platformId))
                    platformId = GetPlatformId();

                return platformId;
            }
        }

        #region Constants
        
        private const string defaultAppName = "AppNameHere";
        
        #endregion

        #region Public members


        public static LocalConfig ParseLocalConfig(TextAsset localConfigText)
        {
            LocalConfig localConfig;

            XElement xml = GetRootElement(localConfigText.text);

            // Element returns null when a child is absent, so a missing applicationName or
            // remoteConfigUrl throws a NullReferenceException here.
            string appName = xml.Element("applicationName").Value.ToString();
            string remoteConfigUrl = xml.Element("remoteConfigUrl").Value.ToString();

            // Only logs an error; parsing continues with the placeholder name.
            if (appName == defaultAppName)
            {
                Debug.LogError("Please define an app name. Look in /Assets/Config/LocalConfig.xml");
            }

            localConfig = new LocalConfig(appName, remoteConfigUrl);

            return localConfig;
        }

        public static RemoteConfig ParseRemoteConfig(LocalConfig localConfig, TextAsset remoteConfigTextAsset)
        {
            return ParseRemoteConfig(localConfig, remoteConfigTextAsset.text);
        }

        public static RemoteConfig ParseRemoteConfig(LocalConfig localConfig, string remoteConfigText)
        {
            RemoteConfig remoteConfig;

            XElement xml = GetRootElement(remoteConfigText);

            var allMedia = new List<MediaElement>();
            var elements = from el in xml.Elements("mediaElement")
                           select el;

            foreach (var element in elements)
            {
                // Entries whose advName equals the local application name are dropped. An entry
                // with no advName child throws here.
                if (element.Element("advName").Value == localConfig.applicationName)
                {
                    // It's stupid, but we need to prevent doing an own promotion by definition in the config.
                    // So looping through everything works, but it looks for promotions for the current app as well.
                    continue;
                }

                string id = element.Attribute("id").Value;
                string imageUrl = element.Element("imageUrl").Value;


                // Casting an XElement to string yields its text, and casting a null one yields
                // null. Example: with links for "ios" and "default" and PlatformId "android", this
                // gives null and the default link is used.
                string link = (string)(from el in element.Elements("link")
                           where (string)el.Attribute("platform") == PlatformId
                           select el).FirstOrDefault();

                // Lets check for a default
                if (string.IsNullOrEmpty(link))
                {
                    link = (string)(from el in element.Elements("link")
                            where (string)el.Attribute("platform") == "default"
                            select el).FirstOrDefault();
                }

                // If the specific platform AND the default is not defined, nothing will happen

                var mediaElement = new MediaElement(id, imageUrl, link);
                // The entry is added even when neither link matched and link is null.
                allMedia.Add(mediaElement);
            }
            

            // RemoteConfig copies the list into its own objects, so allMedia is not kept.
            remoteConfig = new RemoteConfig(allMedia);

            return remoteConfig;
        }

        #endregion

        #region Private members

        private static string platformId;

        private static XElement GetRootElement(string text)
        {
            var sample_stream = GenerateStreamFromString(text);
            var settings = new XmlReaderSettings();
            // A document containing a DOCTYPE makes the reader throw, and with a null resolver no
            // external resource is fetched.
            settings.ProhibitDtd = true;
            settings.XmlResolver = null;
            // Drops whitespace-only text nodes so formatting does not become part of element
            // values.
            settings.IgnoreWhitespace = true;
            XDocument xdoc;
            using (var reader = XmlReader.Create(sample_stream, settings))
            {
                xdoc = XDocument.Load(reader);
            }
            return xdoc.Root;
        }

        private static Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            // The writer uses UTF-8 by default. It is left open because disposing it would also
            // close the stream being returned.
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            // Rewinds the stream so the XmlReader starts at the first byte rather than at the end
            // of what was written.
            stream.Position = 0;
            return stream;
        }

        public static string GetPlatformId()
        {
            // Always returns android, whatever the runtime platform.
            return "android";
        }

        #endregion
    }

    #region Sub objects

    public class LocalConfig
    {
        public LocalConfig(string applicationName, string remoteConfigUrl)
        {
            this.applicationName = applicationName;
            this.remoteConfigUrl = remoteConfigUrl;
        }

        public readonly string applicationName;
        public readonly string remoteConfigUrl;
    }

    public class RemoteConfig
    {
        public RemoteConfig(List<MediaElement> mediaElements)
        {
            // Builds fresh MediaElement copies, so later changes to the caller's list do not
            // affect this config.
            this.mediaElements = new List<MediaElement>();

            foreach (var mediaElement in mediaElements)
            {
                this.mediaElements.Add(new MediaElement(mediaElement.id, mediaElement.imageUrl, mediaElement.link));
            }
        }

        public MediaElement GetMediaElement(string id)
        {
            // Returns the first element with that id, or null when there is none.
            return mediaElements.Find(x => x.id == id);
        }

        public readonly List<MediaElement> mediaElements;
    }

    public class MediaElement
    {
        public MediaElement(string id, string imageUrl, string link)
        {
            this.id = id;
            this.imageUrl = imageUrl;
            this.link = link;
        }

        public readonly string id;
        public readonly string imageUrl;
        public readonly string link;
    }

    #endregion
}
