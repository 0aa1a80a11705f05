/*
 * Maps achievement names to ids using an XML text asset that is loaded from Resources during
 * construction. Every descendant of the resources element is kept. A lookup returns the first
 * element whose first attribute contains the achievement prefix and whose name suffix occurs
 * inside the requested name.
 */
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Systems.Platforms
{
    public class AndroidAchievementResolver
    {
        private const int NameIndexOffset = 2;
        private const string AchievementsDocumentName = "games-ids";
        private const string ResourcesElementName = "resources";
        private const string AchievementPrefix = "achievement";
        private const char UnderscoreCharacter = '_';

        private readonly XElement[] _achievementsList;

        public AndroidAchievementResolver()
        {
            TextAsset xmlInfo = Resources.Load<TextAsset>(AchievementsDocumentName);
            if (xmlInfo == null)
            {
                // A missing asset leaves the list null, and lookups treat that as no match.
                return;
            }

            XElement resourcesElement = XDocument.Parse(xmlInfo.text).Element(ResourcesElementName);
            // Descendants includes nested elements at any depth, not only direct children.
            _achievementsList = resourcesElement?.Descendants().ToArray();
        }

        public string GetAchievementIdByName(string achievementName)
        {
            XElement achievementElement = _achievementsList?.FirstOrDefault(x => IsAchievementConformName(x, achievementName));
            if (achievementElement?.FirstNode == null)
            {
                return string.Empty;
            }

            string achievementId = achievementElement.FirstNode.ToString();

            return achievementId;
        }

        private bool IsAchievementConformName(XElement xElement, string achievementName)
        {
            string currentAchievementXElementName = xElement.FirstAttribute?.Value;
            if (currentAchievementXElementName == null ||
                currentAchievementXElementName.Contains(AchievementPrefix) == false)
            {
                return false;
            }

            // The suffix starts two characters past the first underscore. Example: an attribute
            // whose first underscore is at index 11 is compared from index 13 onward.
            int nameStartIndex = currentAchievementXElementName.IndexOf(UnderscoreCharacter) + NameIndexOffset;
            string compareTargetName = currentAchievementXElementName.Substring(nameStartIndex);

            return achievementName.Contains(compareTargetName);
        }
    }
}
