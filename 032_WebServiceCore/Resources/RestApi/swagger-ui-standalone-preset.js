/* Placeholder: the Swagger UI standalone preset script is not shipped. */
