// The editor's expander (the open/closed tree button over the object lists) is an EditorButtonBase;
// MidGame names it by this name as well.
global using ExpanderVertical = EditorButtonBase;
