global using FCArcade;
global using PelvoTro;
global using TextIDs = FCArcade.DefineConstants;
