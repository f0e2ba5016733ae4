/*
 * Stores and reads float, int and string settings by key through Unity's PlayerPrefs. Each public
 * method forwards to a private counterpart that makes the matching PlayerPrefs call. The getters
 * put the caller's default in a local variable and pass it by ref. The private method overwrites
 * it with what PlayerPrefs returns for that key.
 */
using System.Text;

using UnityEngine;

#pragma warning disable 109
#pragma warning disable 162

#pragma warning disable 168 // variable declared but not used.
#pragma warning disable 169 // Field is never used.
#pragma warning disable 219 // Variable is assigned but its value is never used.
#pragma warning disable 414 // Field is assigned but its value is never used.
#pragma warning disable 618 // 'foo' is obsolete: 'bar'

#pragma warning restore 1591

public static class PortablePrefs {

  public static void Initialize() {
    InitializeInternal();
  }

  public static void DeleteAll() {
    DeleteAllInternal();
  }

  public static void DeleteKey(string key) {
    DeleteKeyInternal(key);
  }

  public static float GetFloat(string key) {
    return GetFloat(key, 0f);
  }

  /// <summary>
  /// For example, GetFloat("volume", 0.5f) yields 0.5 when "volume" was never set, because that
  /// default reaches PlayerPrefs as its fallback.
  /// </summary>
  public static float GetFloat(string key, float defaultValue) {
    var value = defaultValue;
    GetFloatInternal(key, ref value);
    return value;
  }

  public static int GetInt(string key) {
    return GetInt(key, 0);
  }

  public static int GetInt(string key, int defaultValue) {
    var value = defaultValue;
    GetIntInternal(key, ref value);
    return value;
  }

  public static string GetString(string key) {
    return GetString(key, null);
  }

  public static string GetString(string key, string defaultValue) {
    var value = defaultValue;
    GetStringInternal(key, ref value);
    return value;
  }

  public static bool HasKey(string key) {
    // The false seed is never read, because HasKeyInternal assigns the result unconditionally.
    var value = false;
    HasKeyInternal(key, ref value);
    return value;
  }

  public static void Save() {
    SaveInternal();
  }

  public static void SetFloat(string key, float value) {
    SetFloatInternal(key, value);
  }

  public static void SetInt(string key, int value) {
    SetIntInternal(key, value);
  }

  public static void SetString(string key, string value) {
    SetStringInternal(key, value);
  }

  /// <summary>
  /// Has an empty body, so Initialize has no effect and the other methods do not depend on it being
  /// called first.
  /// </summary>
  static void InitializeInternal() {
    
  }

  static private void DeleteAllInternal() {
    UnityEngine.PlayerPrefs.DeleteAll();
  }

  static private void DeleteKeyInternal(string key) {
    UnityEngine.PlayerPrefs.DeleteKey(key);
  }

  static private void GetFloatInternal(string key, ref float value) {
    // PlayerPrefs.GetFloat returns its second argument when the key is absent, so the ref value
    // stays the caller's default in that case.
    value = UnityEngine.PlayerPrefs.GetFloat(key, value);
  }

  static private void GetIntInternal(string key, ref int value) {
    value = UnityEngine.PlayerPrefs.GetInt(key, value);
  }

  static private void GetStringInternal(string key, ref string value) {
    value = UnityEngine.PlayerPrefs.GetString(key, value);
  }

  static private void HasKeyInternal(string key, ref bool value) {
    value = UnityEngine.PlayerPrefs.HasKey(key);
  }

  static private void SaveInternal() {
    // Writes modified preferences to disk; values from the Set methods may otherwise only be
    // persisted when the application quits.
    UnityEngine.PlayerPrefs.Save();
  }

  static private void SetFloatInternal(string key, float value) {
    UnityEngine.PlayerPrefs.SetFloat(key, value);
  }

  static private void SetIntInternal(string key, int value) {
    UnityEngine.PlayerPrefs.SetInt(key, value);
  }

  static private void SetStringInternal(string key, string value) {
    UnityEngine.PlayerPrefs.SetString(key, value);
  }
}
