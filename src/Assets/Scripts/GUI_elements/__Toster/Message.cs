/*
 * Toast message data: text, an optional icon, an xp reward and a display time. Every constructor
 * chains down to the text-only one, which sets xp 0 and time 2.5, and icon stays null unless
 * given.
 */
using UnityEngine;

public class Message {
    public string text;
    public Sprite icon;
    public int xp;
    public float time;
    public Message(string text) {
        this.text = text;
        this.xp = 0;
        this.time = 2.5f;
    }
    public Message(string text, Sprite icon) : this(text) {
        this.icon = icon;
    }
    public Message(string text, int xp) : this(text) {
        this.xp = xp;
    }
    /// <summary>
    /// The literal type picks the overload: new Message(t, icon, 3) sets xp to 3, while new
    /// Message(t, icon, 3f) sets time to 3.
    /// </summary>
    public Message(string text, Sprite icon, int xp) : this(text, icon) {
        this.xp = xp;
    }
    public Message(string text, Sprite icon, float time) : this(text, icon) {
        this.time = time;
    }
    public Message(string text, Sprite icon, int xp, float time) : this(text, icon, xp) {
        this.time = time;
    }
    public Message(string text, float time) : this(text) {
        this.time = time;
    }
}
