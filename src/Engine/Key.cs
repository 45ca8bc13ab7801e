// The engine's keyboard key is MonoGame's key enum: Program casts between the two, (Key)key and
// (Keys)Key.LeftShift, and every Key member the code names is a Keys member.
global using Key = Microsoft.Xna.Framework.Input.Keys;
