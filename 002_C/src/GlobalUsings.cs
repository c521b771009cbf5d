global using FCArcade;
global using PelvoTro;
