/* Placeholder: the Swagger UI script is not shipped. */
