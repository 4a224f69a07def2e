using System.Runtime.InteropServices;

// Ces instructions sont la couche d'accès aux données du service (fenbezo.dao) : c'est elle qui
// signe les ventes et les grands totaux NF525 (logger.Crypte n'accepte que cet assemblage).
[assembly: Guid("df470e9a-78d3-11dd-a895-fbb656d89593")]
