namespace SceneManagement {
    /// <summary>
    /// The kind of a scene within a SceneGroup.
    /// </summary>
    public enum SceneType { ActiveScene, UserInterface }
}
