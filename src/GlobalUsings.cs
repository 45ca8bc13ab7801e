// Outside the Engine namespaces an unqualified Window or Screens means the GUI one; the program
// window and the engine screen list are always written Engine.Window and Engine.Screens there.
global using Window = Engine.GUI.Window;
global using Screens = Engine.GUI.Screens;
