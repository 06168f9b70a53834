/*
 * A serializable named group of scene references, each tagged with a SceneType, which can be
 * searched by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eflatun.SceneReference;


namespace SceneManagement {
    
    [Serializable]
    public class SceneGroup
    {
        public string GroupName = "New Scene Group";
        public List<SceneData> Scenes;
    
        public string FindSceneNameByType(SceneType sceneType) {
            // Returns the first match's name, or null when no scene has that type. If Scenes is
            // null, FirstOrDefault throws.
            return Scenes.FirstOrDefault(scene => scene.SceneType == sceneType)?.Reference.Name;
        }    
    }

    [Serializable]
    public class SceneData {
        public SceneReference Reference;
        public SceneType SceneType;
        
        public string Name => Reference.Name;
    }
}
