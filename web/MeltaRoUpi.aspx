<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.MeltaRoUpi" %>
