' Stand-in for the Norrovia host API: translations of admin texts (the stand-in host has none, so texts stay as given).
Namespace Norrovia.SystemTools
    Public Class Translate
        Public Shared Function Translate(text As String) As String
            Return text
        End Function
    End Class
End Namespace
