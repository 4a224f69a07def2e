/* Placeholder: the Swagger UI bundle script is not shipped. */
